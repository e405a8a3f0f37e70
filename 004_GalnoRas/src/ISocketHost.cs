/*
 * Disposable socket wrapper that registers integer-argument callbacks for connect, disconnect,
 * receive and error events, and controls blocking mode.
 */
using System;
using System.Net.Sockets;

internal interface ISocketHost : IDisposable
{
	void OnConnected(Action<int> handler);

	void OnDisconnected(Action<int> handler);

	void OnReceived(Action<int> handler);

	void OnError(Action<int> handler);

	Socket Socket();

	void SetBlocking(bool blocking);
}
