// Stand-in for the iOS share plugin (IndieYP.ActivityView): the phone's share sheet is a device
// service, so sharing prints what would be shared.
using UnityEngine;

namespace IndieYP
{
    public class ActivityView
    {
        public enum UIActivityType { PostToFacebook, PostToTwitter, Message, Mail, Print, CopyToPasteboard, SaveToCameraRoll }

        public static void Share(string text, string subject, byte[] bytes, uint length, UIActivityType[] excluded)
        {
            Engine.Print("share sheet: " + subject + " / " + text + " with an image of " + length + " bytes");
        }
    }
}
