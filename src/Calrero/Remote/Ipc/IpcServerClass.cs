/*
 * Publishes MarshalByRefObject instances over .NET Remoting IPC. SetIpcDomain must run first,
 * because it creates and registers the one server channel that the registration calls depend on.
 */
using System;
using System.IO;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;

namespace Calrero.Remote.Ipc{
	static class IpcServerClass{
		private static char[] invalidChars = Path.GetInvalidFileNameChars();

		/// <summary>
		/// Stays null until SetIpcDomain runs, and RegistObjectToServer checks it to enforce that
		/// order.
		/// </summary>
		private static IpcServerChannel serverChannel = null;

		public static void SetIpcDomain(string domainName){
			if( domainName.IndexOfAny(invalidChars) >= 0 ){
				throw new ArgumentException("不正なdomainName");
			}
			serverChannel = new IpcServerChannel(domainName);
			ChannelServices.RegisterChannel(serverChannel,true);
		}

		public static void RegistObjectToServer<ToConnectClass>(ToConnectClass connectObject, string objectName) where ToConnectClass : MarshalByRefObject{
			if( serverChannel == null ){
				throw new InvalidOperationException("IpcServerClassが定義されていません！先にSetIpcDomain(string)を呼ぶのだ！");
			}
			if( objectName.IndexOfAny(invalidChars) >= 0 ){
				throw new ArgumentException("不正なdomainNameまたはobjectName");
			}
			RemotingServices.Marshal(connectObject, objectName, typeof(ToConnectClass));
		}
	}
}
