/*
 * Declares the Win32 GetModuleFileName import from kernel32, which StartupPath uses to find the
 * running executable's path.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace Leap.Timesheet.Common
{
    public static class NativeMethods
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        public static extern int GetModuleFileName(HandleRef hModule, StringBuilder buffer, int length);
    }
}
