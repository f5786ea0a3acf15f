#if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID || UNITY_WEBGL || UNITY_STANDALONE_WIN || UNITY_WSA || !NETCOREAPP
using UnityEngine;
#endif

namespace PelroNia.Common.Data.Grid
{
    public enum Direction
    {
        None,
        North,
        East,
        South,
        West,
    }
}
