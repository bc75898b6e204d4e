// Stand-in for the boot-media wrapper CommonWrapper: the two callbacks that BootDiscAction hands to
// the engine through CreateBootMediaArg_Interop.
using System;
using BOTEngineWrapper;

namespace CommonWrapper
{
    public delegate void BootMediaNotify(IntPtr context, ref BootMediaNotify_Interop notifyData);

    public delegate void BootMediaProgress(IntPtr context, ref BootMediaProgressInfo_Interop progData);
}
