/*
 * Unit tests for ServerProxy over a FakeConnection. Each test calls a proxy method and reads the
 * JSON the proxy wrote to the connection's Sent list. It then feeds a reply back through Receive.
 * The fake also takes the place of the static UiThread.Instance, and Dispose puts the old value
 * back. Because of that, a test can check task state on the line right after Receive or Cancel.
 * Replies go to callers by request Id, and replies that no caller waits for come out as FromServer
 * events.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MobileApp.Client.Core;
using JsonSerializer;
using MobileApp.Client.Core.Server;
using MobileApp.Client.Core.StateProvider.Server;
using MobileApp.Client.Model;
using MobileApp.Client.Model.Server;
using MobileApp.Client.Model.Server.Base;
using Model;
using ReactiveUI;
using Xunit;

namespace Tests.Core
{
    public class ServerProxyTests : IDisposable
    {
        private readonly FakeConnection _connection = new FakeConnection();
        /// <summary>
        /// UiThread.Instance is static, so the value from before the constructor is kept here for
        /// Dispose to restore; otherwise the fake would stay in place for other test classes.
        /// </summary>
        private readonly IUiThread _appUiThread = UiThread.Instance;
        private readonly ServerProxy _proxy;

        public ServerProxyTests()
        {
            // Server events reach their listeners at once, whether or not the app runs in this process.
            UiThread.Instance = _connection;
            // The proxy sends through the same fake, so every request lands in _connection.Sent in
            // call order.
            _proxy = new ServerProxy(_connection, new MessageBusServerStateProvider(new MessageBus()));
        }

        public void Dispose() => UiThread.Instance = _appUiThread;

        /// <summary>
        /// Reads the index-th sent message, counting from 0 in send order, as a request envelope
        /// whose Data is T; a test must know how many requests went before.
        /// </summary>
        private ClientRequestBase<T> SentRequest<T>(int index) where T : IRequest
            => Json.Deserialize<ClientRequestBase<T>>(_connection.Sent[index]);

        [Fact]
        public void Request_HasFreshIdAndOperation_AndReplyWithThatIdReachesCaller()
        {
            // With one argument Login sends ClientOperation.Login; with the code as well it sends
            // LoginWithSmsCode, as the asserts below check.
            var first = _proxy.Login("555123");
            var second = _proxy.Login("555123", "4321");
            var login = SentRequest<ClientLoginRequest>(0);
            var sms = SentRequest<ClientLoginWithSmsCodeRequest>(1);
            Assert.Equal(ClientOperation.Login, login.Operation);
            Assert.Equal("555123", login.Data.PhoneNumber);
            Assert.Equal(ClientOperation.LoginWithSmsCode, sms.Operation);
            // If the two Ids were equal, the reply below could not be routed to just one of the
            // two tasks.
            Assert.NotEqual(login.Id, sms.Id);

            _connection.Receive(new ClientResponseBase<ClientLoginWithSmsCodeResponse>
            {
                Id = sms.Id, Operation = ClientOperation.LoginWithSmsCode,
                Data = new ClientLoginWithSmsCodeResponse { LoginStatus = LoginStatus.Success, PhoneNumber = "555123" }
            });
            // The reply carries only sms.Id, so only the second task completes; the first never
            // gets a reply with its Id and stays pending.
            Assert.True(second.IsCompleted);
            Assert.False(first.IsCompleted);
            // The task's result is a wrapper with error state; its Result property holds the
            // response data.
            Assert.Equal(LoginStatus.Success, second.Result.Result.LoginStatus);
            Assert.False(second.Result.HasError);
        }

        [Fact]
        public void ServerError_ReachesCallerAsHasErrorWithItsMessage()
        {
            var task = _proxy.Login("555123", "0000");
            var sent = SentRequest<ClientLoginWithSmsCodeRequest>(0);
            // A non-generic response with an Error and no Data still completes the typed task of
            // the caller.
            _connection.Receive(new ClientResponseBase { Id = sent.Id, Operation = ClientOperation.LoginWithSmsCode, Error = ClientResponseError.WrongSmsCode });
            Assert.True(task.Result.HasError);
            Assert.Equal("WrongSmsCode", task.Result.ErrorMessage);
            Assert.Equal(ClientResponseError.WrongSmsCode, task.Result.Error);
        }

        [Fact]
        public void CancelledRequest_CompletesWithAnError()
        {
            var cancellation = new CancellationTokenSource();
            var search = _proxy.SearchAddress("Lenina", cancellation.Token);
            Assert.False(search.IsCompleted);
            // Cancelling completes the task at once, with an error result rather than a faulted
            // task, since Result is read below without an exception.
            cancellation.Cancel();
            Assert.True(search.IsCompleted);
            Assert.True(search.Result.HasError);
        }

        [Fact]
        public void ReplyNoCallerWaitsFor_GoesToFromServer()
        {
            var closed = new List<ClientOrderClosedResponse>();
            var taken = new List<ClientDriverTakesOrderResponse>();
            _proxy.FromServer.OrderClosed.Listen(this, closed.Add);
            _proxy.FromServer.DriverTakesOrder.Listen(this, taken.Add);

            // No Id is set, so no caller matches; the proxy routes the reply by its Operation to
            // the matching FromServer stream.
            _connection.Receive(new ClientResponseBase<ClientOrderClosedResponse>
            {
                Operation = ClientOperation.OrderClosed,
                Data = new ClientOrderClosedResponse { OrderId = 7, ActionByUser = ActionByUser.Driver }
            });
            _connection.Receive(new ClientResponseBase<ClientDriverTakesOrderResponse>
            {
                Operation = ClientOperation.DriverTakesOrder,
                Data = new ClientDriverTakesOrderResponse { OrderId = 7, OrderStatus = OrderStatusEnum.TakeОrder, DriverInfo = new ClientDriverInfo { Name = "Ivan" } }
            });

            // Assert.Single checks that exactly one event arrived and returns it.
            Assert.Equal(ActionByUser.Driver, Assert.Single(closed).ActionByUser);
            Assert.Equal("Ivan", Assert.Single(taken).DriverInfo.Name);
        }
    }
}
