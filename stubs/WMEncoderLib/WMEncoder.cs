// Stand-in for the Windows Media Encoder 9 interop assembly (WMEncoderLib), a Windows component these
// machines lack: only the types and members EduPen7's ConfigWindow uses. ConfigWindow creates the encoder
// by its CLSID, which is not registered, so creating it fails and the caller's own error path runs; the
// encoder's member fails in the same way.
using System.Runtime.InteropServices;

namespace WMEncoderLib
{
    public enum WMENC_SOURCE_TYPE
    {
        WMENC_AUDIO = 1
    }

    public interface IWMEncPluginInfo
    {
        string SchemeType { get; }
        bool Resources { get; }
        int Count { get; }
        WMENC_SOURCE_TYPE MediaType { get; }
        string Item(int index);
    }

    public interface IWMEncSourcePluginInfoManager
    {
        int Count { get; }
        IWMEncPluginInfo Item(int index);
    }

    public class WMEncoder
    {
        // REGDB_E_CLASSNOTREG
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        public IWMEncSourcePluginInfoManager SourcePluginInfoManager
        {
            get { throw NotInstalled(); }
        }

        private static COMException NotInstalled()
        {
            return new COMException("Windows Media Encoder is not installed.", ClassNotRegistered);
        }
    }
}
