/*
 * Names three stored values: the language short name, the phone number and the device Guid. Each
 * one is read and written asynchronously through an IStorageItem.
 */
using System;
using System.Threading.Tasks;

namespace MobileApp.Client.Core.Cache
{
    public interface IStorage
    {
        IStorageItem<string> AppLanguageShortName { get; }
        IStorageItem<string> PhoneNumber { get; }
        IStorageItem<Guid> DeviceGuid { get; }
    }

    public interface IStorageItem<T>
    {
        Task<T> Get();
        Task Set(T item);
    }
}
