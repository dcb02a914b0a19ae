/*
 * Opens a TCP connection to the given port and address (loopback by default) and wraps it in a
 * Connector with the caller's callbacks. It then reports the new connection through the callback
 * and takes its Name from the connector. Send and Close pass through to that connector.
 */
using System;
using System.Net.Sockets;

namespace Selriro.Common.TerminalProccessCommunication
{
    public class Client
    {
	private Connector m_Connector;

        private string _Name;

        public string Name
        {
            get { return _Name; }
            private set { _Name = value; }
        }

        public Client(int port, Connector.MessageRecievedCallBack messageCallback, Connector.NewConnectedCallBack newConnectionCallBack, Connector.ErrorCallBack errorCallBack, bool keepAlive = false, string address = "127.0.0.1")
        {
            // The TcpClient constructor connects at once and throws SocketException if the
            // connection fails, so no Connector is created.
            TcpClient tcpclnt = new TcpClient(address, port);

            m_Connector = new Connector(tcpclnt, messageCallback, newConnectionCallBack, errorCallBack, keepAlive);
            m_Connector.SendNewConnectionToCallBack();
            this.Name = m_Connector.Name;
        }

        public void Send(String message)
        {
            m_Connector.Send(message,null);
        }

        public void Close()
        {
            m_Connector.Close();
        }
    }
}
