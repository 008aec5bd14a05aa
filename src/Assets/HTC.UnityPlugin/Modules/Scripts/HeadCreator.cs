using UnityEngine;

/** This class instantiates the selected head by the user */

public class HeadCreator : MonoBehaviour
{
	//Public Variables
	public GameObject[] headPrefabs;
	[HideInInspector]
	public GameObject headInstance;

	//Private Variables
	private static HeadCreator instance;

	public HeadCreator Instance { get { return instance; } }

	void Awake()
	{
		//Make this singleton
		if (instance != null)
		{
			// Removes only this duplicate component; its GameObject remains.
			Destroy(this);
		}
		else
		{
			instance = this;

			//Instantiate selected object
			GameObject op = headPrefabs[SceneData.selectedHeadOption];
			// SceneData.selectedHeadOption must be a valid index into headPrefabs, or this throws
			// before any head exists.
			headInstance = Instantiate(op);

			//This object NEEDS to have the Avatar as a parent -> gets handy later when accessing everything
			headInstance.transform.SetParent(this.transform);
		}
	}
}
