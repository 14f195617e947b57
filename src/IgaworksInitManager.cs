/*
 * Initializes the plugin when this component starts, then starts its application and session,
 * logging before and after.
 */
using UnityEngine;
using IgaworksUnityAOS;

public class IgaworksInitManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		print("Igaworks Init !");
		IgaworksUnityPluginAOS.InitPlugin();
		IgaworksUnityPluginAOS.Common.startApplication();
		IgaworksUnityPluginAOS.Common.startSession();
		print("Igaworks Ready !");
	}
}
