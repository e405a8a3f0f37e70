// Stand-in for the Evlavel in-house iManage login library PeldeLin (absent): sign-in is not rebuilt, so no authentication is ever current.
namespace PeldeLin
{
    public class cIM2Login
    {
        /// <summary>
        /// The signed-in iManage session; null, as nobody can sign in here.
        /// </summary>
        public static cIM2Login CurrentAuthentication { get; set; }
    }

    public class cIM2WorkSpace
    {
    }
}
