// Stand-in for the SenseLock key module (a device): there is never a key, so GetKeyID always answers 0.
using AisModuleCore;

namespace SecLoc
{
    public class secLocModule : aisClientModule
    {
        public override aisModuleEnum ModuleID => aisModuleEnum.SecLoc;

        public long GetKeyID() => 0;

        public int GetOrgByKeyID(long keyId) => 0;
    }
}
