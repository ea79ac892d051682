/*
 * Keeps only the newest copy alive: Awake registers each new copy in a static field and destroys
 * the previous copy's GameObject, and Update mirrors that registration into nowInstance.
 */
using UnityEngine;

public class KeepGAv3Single : MonoBehaviour {
	public GoogleAnalyticsV4 gav3;
	public KeepGAv3Single nowInstance;

	public static KeepGAv3Single KeepGAv3SingleInstance = null;
	public static int count = 0;

	[ContextMenu("CheckGAv3Single")]
	void CheckGAv3Single() {
		count++;
		// The static counter is shared by all copies, so the third copy to wake has _3 appended to
		// its name.
		name = name + "_" + count;
		Debug.Log("CheckGAv3Single" + Time.time);
		if (KeepGAv3SingleInstance != null && KeepGAv3SingleInstance != this)
		{
			KeepGAv3SingleInstance.gameObject.name += "_Destroyed";
			Destroy(KeepGAv3SingleInstance.gameObject);
		}
		KeepGAv3SingleInstance = this;
	}

	void Awake() {
		CheckGAv3Single();
		Debug.Log("On Awake");
	}

	void Start () {
		
	}

	void Update () {
		nowInstance = KeepGAv3SingleInstance;
	}
}
