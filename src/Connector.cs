/*
 * Turns a connected TCP client into a line-based message channel. Each send writes one line
 * through an auto-flushing writer. A background thread, started by SendNewConnectionToCallBack,
 * reports the connection and then hands each received line to the message callback until the
 * stream ends. Read errors go to the error callback unless Close ran first.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Selriro.Common.TerminalProccessCommunication
{
	public class Connector
	{
		public delegate void MessageRecievedCallBack(Connector connector, String message);
		public delegate void NewConnectedCallBack(Connector connector);
		public delegate void ErrorCallBack(Connector connector, Exception error);

		private StreamWriter m_Writer;
		private Thread m_Thread;
		private bool m_Closed;

		public string Name { get; private set; }

		public Connector(TcpClient tcpClient, MessageRecievedCallBack messageCallback, NewConnectedCallBack newConnectionCallBack, ErrorCallBack errorCallBack, bool keepAlive)
		{
			tcpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, keepAlive);
			Name = tcpClient.Client.LocalEndPoint.ToString();
			m_Writer = new StreamWriter(tcpClient.GetStream()) { AutoFlush = true };
			m_Thread = new Thread(() =>
			{
				try
				{
					newConnectionCallBack(this);
					StreamReader reader = new StreamReader(tcpClient.GetStream());
					String line;
					while ((line = reader.ReadLine()) != null)
						messageCallback(this, line);
				}
				catch (Exception error)
				{
					// Close shuts the writer and with it the shared stream, so a read that fails
					// afterwards is expected and not reported.
					if (!m_Closed)
						errorCallBack(this, error);
				}
			}) { IsBackground = true };
		}

		public void SendNewConnectionToCallBack()
		{
			m_Thread.Start();
		}

		public void Send(String message, Action sent)
		{
			m_Writer.WriteLine(message);
			sent?.Invoke();
		}

		public void Close()
		{
			m_Closed = true;
			m_Writer.Close();
		}
	}
}
