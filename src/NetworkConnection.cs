/*
 * Wraps one listening socket, either a TCP listener from StartListening or a bound UDP socket from
 * TryBindListener, plus a UdpClient that sends to a fixed host. The accept, receive, reply and
 * close methods all use that listening socket, so a setup method must succeed first. ReceiveUdp
 * records the sender in Remote, which SendToRemote then replies to. Setup failures return false,
 * and send or receive failures are swallowed.
 */
using System;
using System.Net;
using System.Net.Sockets;

internal class NetworkConnection
{
	public NetworkConnection(int listenPort, int maxConnections, int remotePort, string remoteHost)
	{
		port = listenPort;
		max_connessioni = maxConnections;
		udpClientPort = remotePort;
		udpClientName = remoteHost;
	}

	public NetworkConnection()
	{
	}

	/// <summary>
	/// Listens on all IPv4 interfaces; on failure any socket already created is closed before false
	/// is returned.
	/// </summary>
	public bool StartListening()
	{
		bool result;
		try
		{
			listner = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			listner.Bind(new IPEndPoint(IPAddress.Any, port));
			listner.Listen(max_connessioni);
			result = true;
		}
		catch (Exception)
		{
			listner?.Close();
			result = false;
		}
		return result;
	}

	public bool TryBindListener()
	{
		bool result;
		try
		{
			IPEndPoint localEP = new IPEndPoint(IPAddress.Any, port);
			listner = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			listner.Bind(localEP);
			// Remote starts as any address with port 0 and is replaced by the sender of each
			// ReceiveFrom.
			Remote = new IPEndPoint(IPAddress.Any, 0);
			result = true;
		}
		catch (Exception)
		{
			listner?.Close();
			result = false;
		}

		return result;
	}

	public bool ConnectUdpClient()
	{
		bool result;
		try
		{
			// Constructing UdpClient with a host and port makes that host the default remote, so
			// SendUdp needs no endpoint.
			udpClient = new UdpClient(udpClientName, udpClientPort);
			IPHostEntry hostEntry = Dns.GetHostEntry(udpClientName);
			remoteIpEndPoint = new IPEndPoint(hostEntry.AddressList[0], udpClientPort);
			result = true;
		}
		catch (Exception)
		{
			result = false;
		}
		return result;
	}

	public void SendUdp(byte[] msg, int length)
	{
		try
		{
			length = udpClient.Send(msg, length);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// If Accept or Receive throws, bytes keeps its previous value; a single Receive may return
	/// only part of what was sent.
	/// </summary>
	public void AcceptAndReceive(ref Socket s, ref byte[] data, ref int bytes)
	{
		try
		{
			s = listner.Accept();
			bytes = s.Receive(data);
		}
		catch (Exception)
		{
		}
	}

	public void AcceptClient(ref Socket s)
	{
		try
		{
			s = listner.Accept();
		}
		catch (Exception)
		{
		}
	}

	public void ReceiveFromClient(ref Socket s, ref byte[] data, ref int bytes)
	{
		bytes = 0;
		try
		{
			int read;
			// Blocks until data.Length bytes arrive or the peer closes, which Receive reports by
			// returning 0.
			while (bytes < data.Length && (read = s.Receive(data, bytes, data.Length - bytes, SocketFlags.None)) > 0)
			{
				bytes += read;
			}
		}
		catch (Exception)
		{
		}
	}

	public void ReceiveUdp(ref byte[] data, ref int bytes)
	{
		try
		{
			bytes = listner.ReceiveFrom(data, ref Remote);
		}
		catch (Exception)
		{
		}
	}

	public void SendToRemote(byte[] msg, int length)
	{
		try
		{
			length = listner.SendTo(msg, length, SocketFlags.None, Remote);
		}
		catch (Exception)
		{
		}
	}

	public void SendWithLength(ref Socket s, byte[] msg, int length)
	{
		try
		{
			s.Send(msg, length, SocketFlags.None);
		}
		catch (Exception)
		{
		}
	}

	public void SendData(ref Socket s, byte[] msg)
	{
		try
		{
			s.Send(msg);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Shutdown errors are ignored so that Close still runs.
	/// </summary>
	public void ShutdownSocket(ref Socket s)
	{
		try
		{
			s.Shutdown(SocketShutdown.Both);
		}
		catch (Exception)
		{
		}
		s.Close();
	}

	public void CloseListener()
	{
		listner.Close();
	}

	public bool IsSocketConnected(ref Socket s)
	{
		return s.Connected;
	}

	private Socket listner;

	private EndPoint Remote;

	private int port;

	private int max_connessioni;

	private int udpClientPort;

	private string udpClientName;

	private IPEndPoint remoteIpEndPoint;

	private UdpClient udpClient;
}
