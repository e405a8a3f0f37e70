// Stand-in for the vendor library's sign-in, billing and analytics service (SoftUtility): no account server exists here, so every user is a non-member.
using System;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Threading;
using SolnoLiaTech.Enums;
using SolnoLiaTech.Helper;
using SolnoLiaTech.Model;

namespace SolnoLiaTech.Utility.SoftUtility
{
    public class SoftInfoModel
    {
        /// <summary>
        /// The program's name, maker, logo, version, version code, channel, account service id and
        /// web page; the name and the page are what this stand-in uses.
        /// </summary>
        public SoftInfoModel(string softName, string company, ImageSource logo, string version, string versionCode,
            string channel, string appId, string url)
        {
            SoftName = softName;
            Url = url;
        }

        public string SoftName { get; private set; }
        public string Url { get; private set; }
        public string SourceSysKey { get; set; }
        public string SourceSysValue { get; set; }

        /// <summary>
        /// Paid membership. Nothing here sells one, so it stays false.
        /// </summary>
        public bool AllPermissions { get; set; }

        public bool IsFirstUsed { get; set; }
    }

    public static class SoftUtility
    {
        public static SoftInfoModel SoftInfo { get; private set; }

        public static Dispatcher Dispatcher { get; private set; }

        public static ActionPublisher ActionPublisher { get; } = new ActionPublisher();

        public static BehaviorLoger BehaviorLoger { get; } = new BehaviorLoger();

        /// <summary>
        /// Takes the program's information and signs the user in. Without an account server the user
        /// is a non-member on this machine, which is a valid user: true.
        /// </summary>
        public static bool Init(SoftInfoModel info, bool isCheckUser)
        {
            SoftInfo = info;
            Dispatcher = Dispatcher.CurrentDispatcher;
            return info != null;
        }

        public static void ResetDispatcher()
        {
            Dispatcher = Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Opens the program's web page, where its maker answers users.
        /// </summary>
        public static void CustomerService()
        {
            URLHelper.OpenURL(SoftInfo.Url);
        }
    }

    public class ActionPublisher
    {
        public event Action<UserActionsEnum> UserActionEnd;

        /// <summary>
        /// No shop exists here: a purchase request ends without an upgrade, and the action is
        /// reported back as it came.
        /// </summary>
        public void OnUserAction(UserActionsEnum action)
        {
            LogHelper.WriteLog("user action without a shop: " + action);
            UserActionEnd?.Invoke(action);
        }
    }

    public class BehaviorLoger
    {
        /// <summary>
        /// No analytics server exists here: the record goes to the log.
        /// </summary>
        public void DataPush(DataCollectionModel model)
        {
            LogHelper.WriteLog("data collection: " + model);
        }
    }
}
