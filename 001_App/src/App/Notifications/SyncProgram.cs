/*
 * Entry point that logs a message, registers this assembly as a service under names from the
 * string table, installs SyncLogic, and then passes the arguments to HandleMain.
 */
using System.Reflection;
using App.Text;
using Net2SrvBase;

namespace App.Notifications
{
	internal class SyncProgram : BaseProgram<ServerSettings>
	{
		private static void Main(string[] args)
		{
			SyncProgram.m_logger.Debug(StringTable.GetString0());
			SyncProgram.SetService(Assembly.GetExecutingAssembly(), StringTable.GetString1(), StringTable.GetString2());
			SyncProgram.SetLogic(new SyncLogic());
			SyncProgram.HandleMain(args);
		}
	}
}
