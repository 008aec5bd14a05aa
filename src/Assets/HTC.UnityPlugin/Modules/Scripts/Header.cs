using UnityEngine;

using UnityEngine.UI;

/**
 * Header is a class holder of the Canvas Scene component in the header.
 * In the unity window to set up this component one should drag the buttons from the current panel
 * and set up the binding relations.
 **/

public class Header : MonoBehaviour
{
	//Public Variables
	public GameObject[] parentEntries = new GameObject[entryNumber];
	/// <summary>
	/// Both arrays need at least entryNumber elements, because the loops index 0 to entryNumber - 1
	/// whatever length the Inspector gives them.
	/// </summary>
	public GameObject[] childEntries = new GameObject[entryNumber];

	public const int entryNumber = 4;
	private Color defaultColor = ColorUtilities.hexToColor ("FFFFFFFF");
	private Color selectedColor = ColorUtilities.hexToColor ("DDDADAFF"); 

	public Image place;
	public Image remove;

	private Color optionPlace = ColorUtilities.hexToColor("00FF0064");
	private Color optionDelete = ColorUtilities.hexToColor("FF000064");

	private Color optionPlaceDeleteDefault = ColorUtilities.hexToColor("A7C3FFA5");

	//Private Variables
	private Color previousColor;
	/// <summary>
	/// Starts at 0, so the first call restores entry 0 before selecting the new one.
	/// </summary>
	private int lastIndex;

	/**
	 * This Method is called once the class is created. It prepares the initial status of the 
	 * class defining some initial parameters
	 **/

	void Start ()
	{
		//First we desactivate every part of the submenu and activate the # 0, named Comenzar Ejercicio.
		//Don't forget that this class is not an ASSET its just a script able to handle all the
		//possible scene transitions of the submenu.
		this.DesactivateAllAndShowEntry (0);
		// Placement is the initial mode.
		PlaceEEGOption ();
	}


	/**
	 * This Method is called to reset current Canvas state and display the content of the state whose
	 * id has been passed.
	 **/
    
	public void DesactivateAllAndShowEntry(int id)
	{
		// An id outside 0..3, or one with no parent entry, is ignored and nothing changes.
		if (this.CheckParentEntryInRanges(id))
		{
			//we set the corresponding child canvas as the active element and disables the rest of canvas
			for (int i = 0; i < entryNumber; i++)
			{
				if (this.childEntries[i] != null)
				{
					// Only the chosen child is shown, and empty slots are skipped.
					this.childEntries[i].SetActive(i == id);
				}
			}

			//we change the color of the parent canvas and its label's style and return the style of the previous one to defaults 

			//first we restore values
			if (this.CheckParentEntryInRanges(lastIndex))
			{
				// Restoring before the new selection means reselecting the same id still ends bold
				// and selected.
				Button lastActiveParent = this.parentEntries[lastIndex].GetComponent<Button>();
				// ColorBlock is a struct, so the edited copy must be written back to take effect.
				ColorBlock cb = lastActiveParent.colors;
				cb.normalColor = defaultColor;
				cb.highlightedColor = defaultColor;
				lastActiveParent.colors = cb;
				lastActiveParent.GetComponentInChildren<Text>().fontStyle = FontStyle.Normal;
			}

			//new values
			lastIndex = id;
			Button currentParent = this.parentEntries[id].GetComponent<Button>();
			ColorBlock cb2 = currentParent.colors;
			cb2.normalColor = selectedColor;
			cb2.highlightedColor = selectedColor;
			currentParent.colors = cb2;
			currentParent.GetComponentInChildren<Text>().fontStyle = FontStyle.Bold;
		}

	}

	/**
    * Checks that the id belongs to an existing child entry
    */
	private bool CheckChildEntryInRanges(int id)
	{
		return id >= 0 && id < Header.entryNumber && this.childEntries[id] != null;
	}

	/**
    * Checks that the id belongs to an existing parent entry
    */
	private bool CheckParentEntryInRanges(int id)
	{
		return id >= 0 && id < Header.entryNumber && this.parentEntries[id] != null;
	}

	/**
    * Prepare configuration in scene for EEG PLACEMENT
    */
	public void PlaceEEGOption()
    {
		place.color = optionPlace;
		remove.color = optionPlaceDeleteDefault;
    }

	/**
    * Prepare configuration in scene for EEG REMOVAL
    */
	public void RemoveEEGOption()
    {
		place.color = optionPlaceDeleteDefault;
		remove.color = optionDelete;
	}
}
