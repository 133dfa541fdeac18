// Stand-in for the server-message callback module Ais7ClientModuleCallback.dll: shows each message of the
// application server to the user.
using System.Windows.Forms;
using AisModuleCore;
using IAis7Connect;

namespace Ais7ClientModuleCallback
{
    public class ais7ClientModuleCallback : aisClientModule
    {
        public override aisModuleEnum ModuleID => aisModuleEnum.Callback;

        public void doMessage(aisMessage4User message)
        {
            MessageBox.Show(message.Text, message.Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
