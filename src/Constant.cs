/*
 * Holds static read-only address strings; the two local ones are taken from Unity's
 * streaming-assets and persistent-data paths during static initialization.
 */
using UnityEngine;

public class Constant
{
    public static readonly string SERVER_ADDRESS = string.Empty;
	public static readonly string SERVER_TEST_ADDRESS = string.Empty;
	public static readonly string LOCAL_RES_TEST_ADDRESS = Application.streamingAssetsPath;
	public static readonly string LOCAL_RES_ADDRESS = Application.persistentDataPath;
}
