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
            if (_track != null) UnitySendMessage(_track[0], _track[1], message);
        }

        /// <summary>A key was pressed on the remote.</summary>
        public static void Key(string keyCode)
        {
            if (_key != null) UnitySendMessage(_key[0], _key[1], keyCode);
        }

        /// <summary>Calls a method of a scene object by name, as the Java side's UnitySendMessage.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            GameObject target = GameObject.Find(objectName);
            if (target == null)
            {
                Debug.Log("SendMessage: object " + objectName + " not found!");
                return;
            }
            target.SendMessage(methodName, message);
        }
    }
}
