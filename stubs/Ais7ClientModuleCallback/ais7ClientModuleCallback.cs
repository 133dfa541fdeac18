// Stand-in for the server-message callback module Ais7ClientModuleCallback.dll: shows each message of the
// application server to the user.
using System.Threading;
using System.Windows.Forms;
using AisModuleCore;
using IAis7Connect;

namespace Ais7ClientModuleCallback
{
    public class ais7ClientModuleCallback : aisClientModule
    {
        public override aisModuleEnum ModuleID => aisModuleEnum.Callback;

        /// <summary>Shows the message from a thread of its own: the keep-alive calls this on a thread-pool thread, and a
        /// message box there would leave that thread with a window's synchronization context, where the awaits of later
        /// work on it would never resume.</summary>
        public void doMessage(aisMessage4User message) =>
            new Thread(() => MessageBox.Show(message.Text, message.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information)) { IsBackground = true }.Start();
    }
}
