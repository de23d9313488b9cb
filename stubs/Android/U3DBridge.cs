// Stand-in for the TV box's Java bridge class cc.selvirel.rtv.u3d.U3DBridge. The game hands it the
// object and method to call back; the host reports cards and remote keys through it, and each is
// delivered as UnitySendMessage does.
using UnityEngine;

namespace cc.selvirel.rtv.u3d
{
    public static class U3DBridge
    {
        private static string[] _track;
        private static string[] _key;

        public static void setTrackCallback(string objectName, string methodName)
        {
            _track = new[] { objectName, methodName };
        }

        public static void setKeyCallback(string objectName, string methodName)
        {
            _key = new[] { objectName, methodName };
        }

        /// <summary>The box recognised a card.</summary>
        public static void Track(string message)
        {
            Send(_track, message);
        }

        /// <summary>A key was pressed on the remote.</summary>
        public static void Key(string keyCode)
        {
            Send(_key, keyCode);
        }

        public static void Send(string[] callback, string message)
        {
            if (callback == null) return;
            GameObject target = GameObject.Find(callback[0]);
            if (target == null)
            {
                Debug.Log("SendMessage: object " + callback[0] + " not found!");
                return;
            }
            target.SendMessage(callback[1], message);
        }
    }
}
