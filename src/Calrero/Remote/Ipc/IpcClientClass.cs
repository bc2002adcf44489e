/*
 * Connects to objects that a server publishes over .NET Remoting IPC and returns them as typed
 * proxies.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;

namespace Calrero.Remote.Ipc{
	public static class IpcClientClass{
		private static char[] invalidChars = Path.GetInvalidFileNameChars();

		private static IpcClientChannel clientChannel = new IpcClientChannel();

		/// <summary>
		/// The static constructor registers the client channel once, before the first call to
		/// GetInstanceFromServer.
		/// </summary>
		static IpcClientClass(){
			ChannelServices.RegisterChannel(clientChannel,true);
		}

		public static ToConnectClass GetInstanceFromServer<ToConnectClass>(string domainName, string objectName) where ToConnectClass : MarshalByRefObject{
			if( domainName.IndexOfAny(invalidChars) >= 0 || objectName.IndexOfAny(invalidChars) >= 0 ){
				throw new ArgumentException("不正なdomainNameまたはobjectName");
			}
			string remotePath = "ipc://" + domainName + "/" + objectName;

			// GetObject builds a proxy without contacting the server, so connection errors appear
			// on the first remote call.
			return (ToConnectClass)Activator.GetObject(typeof(ToConnectClass), remotePath);
		}
	}
}
