/*
 * Subclasses the WPF application object and exposes the executing assembly's metadata through a
 * Visual Basic AssemblyInfo wrapper that is built anew on each read.
 */
namespace DaldaNo
{
    class Application : System.Windows.Application
    {
        public Application() : base()
        {
        }

        internal Microsoft.VisualBasic.ApplicationServices.AssemblyInfo Info
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return new Microsoft.VisualBasic.ApplicationServices.AssemblyInfo(System.Reflection.Assembly.GetExecutingAssembly());
            }
        }
    }
}
