using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

using UnityEngine.SceneManagement;


/**
 * Control the principal logic.
 */
public class Controller : MonoBehaviour {
	//Singleton of the class.
	private static Controller instance;
	//Reference to the head.
	public GameObject TheHead, TheHeadHolder;

	public int hideFeedbackTime = 5;
	// Max of rotation speed when we use the mouse
	public float xSpeed;
	public float ySpeed;
	// Stores all the data of the mouse speed
	private float hor;
	private float ver;
	// Only value used now.
	private static float rotationValue = 3;
	// indicates the rotation coordinates
	private Vector3 leftRotation = new Vector3(0, rotationValue, 0);
	private Vector3 rightRotation = new Vector3(0, -rotationValue, 0);
	private Vector3 downRotation = new Vector3(-rotationValue, 0, 0);
	private Vector3 upRotation = new Vector3(rotationValue, 0, 0);
	// Textures of the material
	private Material[] mats;
	public Texture2D texture;

	// Modified texture
	public Texture2D modifiedTexture;
	// Mouse rotation coroutine
	private Coroutine _mouseRotate;
	// Store all the info about the head.
	private Mesh headMesh;
	private Vector3[] verts;
	private Vector3[] normals;                  // different array
	private int[] tris;                         // reference to the index's vertex
	private Quaternion initialRotation;
	// Store all the drawed data about the textures
	private List<int> coordXModifTeture = new List<int>();
	private List<int> coordYModifTeture = new List<int>();
	// Boolean to know if you're holding the mouse.
	private bool holding = false;

	// Radius of the dots drawn between two mouse positions.
	public int sizeCircle_Dots = 4;
	// Control the mouse movement
	private bool pushingArrow = false;
	private Vector2 previousMousePoint, currentMousePoint;
	public float previousTime;
	private bool newLine = true;
	// List of lines created
	private List<Line> lines = new List<Line>();
	private bool justOne = true;
	private bool newElectrode = false;
	// Store all draws done
	private List<List<int>> dotsX = new List<List<int>>();
	private List<List<int>> dotsY = new List<List<int>>();
	// Shows the results in the head.
	private Renderer headRend;
	/// <summary>
	/// Static, so the mode is shared by every instance and kept across scene loads.
	/// </summary>
	public static enumerations.Mode currentMode = enumerations.Mode.PLACE_ELECTRODE;
	private Line line;
	private Vector2 previousDot;
	private Vector3 localPoint;
	private bool createdLine = false;
	// Flags that indicate what has to do with the current line created.
	private bool saveLineFlag, undoLineFlag, discartLineFlag;
	private bool rotationIsActivated = true;

	/**
	 * Return the instance of the class.
	 */
	public static Controller Instance {
		get {
			return instance;
		}
	}


	// Use this for initialization
	void Start () {
		//Check if there is another instance active if yes Destroy it.
		if (instance != null) {
			Destroy (instance);
			return;
		}
		//Store the instance if any.
		instance = this;
		// We save all the parameter of the head in variables.
		GetModelTopo ();

		initialRotation = TheHead.transform.rotation;
	}


	

	// Update is called once per frame
	void Update () {
		CheckEvents ();
	}

	
	/*
	 * Checks all the key events.
	 */
	void CheckEvents() {
		switch (currentMode) {
		case enumerations.Mode.DRAW_MARKS:
			drawMarks ();
			break;
		case enumerations.Mode.DRAW_LINES:
			drawLines ();
			break;
		case enumerations.Mode.PLACE_ELECTRODE:
			putElectrode ();
			break;
		case enumerations.Mode.DELETE_SELECTING_ELECTRODE:
			DeleteSelectedElectrode ();
			break;
		}

		RotateHeadMouse ();
		RotateHeadArrows ();

		// Checked every frame, so once all electrodes are completed the result scene is requested
		// each frame until it loads.
		if (ScoreController.Instance.AllElectrodesCompleted ()) {
			SceneData.electrodesMarks = ScoreController.Instance.GenerateMarks();
			SceneController.ShowEEGResult ();
		}
	}


	/**
	 * Rotate the head using the arrows keys.
	 */
	public void RotateHeadArrows() {
		if (Input.GetKey (KeyCode.LeftArrow)) {
			pushingArrow = true;
			// The else-if order lets one arrow act per frame, with priority left, right, down, up;
			// the rotation is per frame, not scaled by time.
			this.transform.Rotate (Quaternion.Euler (leftRotation).eulerAngles, Space.World);
		} else if (Input.GetKey (KeyCode.RightArrow)) {
			pushingArrow = true;
			this.transform.Rotate (Quaternion.Euler (rightRotation).eulerAngles, Space.World);
		} else if (Input.GetKey (KeyCode.DownArrow)) {
			pushingArrow = true;
			this.transform.Rotate (Quaternion.Euler (downRotation).eulerAngles, Space.World);
		} else if (Input.GetKey (KeyCode.UpArrow)) {
			pushingArrow = true;
			this.transform.Rotate (Quaternion.Euler (upRotation).eulerAngles, Space.World);
		} else if (pushingArrow) {
			FeedbackSystem.Instance.RecalculateFeedBackTakingIntoAccountRotation ();

			Debug.Log ("End rotation!");
			pushingArrow = false;
		}
	}


	/**
	 * Reset the rotation of the head to the initial state.
	 */
	public void ResetRotation() {
		this.transform.rotation = initialRotation; 
	}


	/**
	 * Rotate the head using the mouse.
	 */
	public void RotateHeadMouse() {
		if (IsRotationActivated ()) {
			// The null check keeps a single rotation coroutine; it is stopped on release even over
			// UI.
			if (!MouseOverUI.CheckMouseOverUI () && Input.GetMouseButtonDown (1) && _mouseRotate == null) {
				_mouseRotate = StartCoroutine (Rotate ());
			}
			// While rotation is deactivated neither branch runs, so a coroutine started earlier
			// keeps rotating until rotation is reactivated and the button released.
			if (Input.GetMouseButtonUp (1) && _mouseRotate != null) {
				StopCoroutine (_mouseRotate);
				_mouseRotate = null;

				FeedbackSystem.Instance.RecalculateFeedBackTakingIntoAccountRotation ();
			}
		}
	}


	/**
	 * Draws the mark in the head.
	 */ 
	void drawMarks() {
		if (Input.GetMouseButton (0)) {
			// If the mouse is on a UI element, do nothing.
			if (MouseOverUI.CheckMouseOverUI()) return;

			currentMousePoint = Input.mousePosition;

			RaycastHit hit;

			// If head
			if (!findHit (currentMousePoint, out hit)) {
				Debug.Log ("You click outside!");
				ModifyTexture ();
				return;
			} 

			// draw a set of circle filling the gaps between the current mouse position and the previous one
			if (holding) {
				drawPointsBetween (previousMousePoint, currentMousePoint, 40, sizeCircle_Dots);
			}
			holding = true;
			previousMousePoint = currentMousePoint;

			// Draw the circle using the current mouse position
			DrawCircleOnHeadUsingMousePosition (currentMousePoint, 5);

			if (!holding) {
				holding = true;
			}

			// Modify the texture after 0.095 seconds has passed
			if (Time.time - previousTime > 0.095) {
				previousTime = Time.time;
				ModifyTexture ();
			}

		} else {
			// This code runs when the the 'draw' is ended (you dear mouse button)
			if (holding) {
				holding = false;
				ModifyTexture ();
			}
		}

	}


	/// <summary>
	/// Save must run before the holders are cleaned: SaveDraw stores references to the current
	/// lists, so CleanDrawTextureHolders swaps in new lists instead of clearing them, which would
	/// also empty the entry just saved.
	/// </summary>
	void ModifyTexture() {
		modifiedTexture.Apply ();
		SaveDraw ();
		CleanDrawTextureHolders ();
	}


	/// <summary>
	/// Pixels are restored from the unmodified source texture. With no entries this does nothing,
	/// and an entry saved from a click outside the head may be empty, so that undo changes nothing
	/// visible.
	/// </summary>
	public void RemoveLastDraw() {
		int last = this.dotsX.Count - 1;
		if (last >= 0) {
			List<int> listX = this.dotsX [last];
			List<int> listY = this.dotsY [last];

			Color col;
			for (int i = 0; i < listX.Count; i++) {
				col = texture.GetPixel (listX[i], listY[i]);
				modifiedTexture.SetPixel (listX[i], listY[i], col);
			}
			dotsX.RemoveAt (last);
			dotsY.RemoveAt (last);
			modifiedTexture.Apply ();
		}
	}


	void SaveDraw() {
		this.dotsX.Add (coordXModifTeture);
		this.dotsY.Add (coordYModifTeture);
	}
			

	void CleanDrawTextureHolders() {
		this.coordXModifTeture = new List<int> ();
		this.coordYModifTeture = new List<int> ();
	}


	void drawPointsBetween(Vector2 origin, Vector2 destiny, int precision, int width) {
		// Precision 40 draws the 39 points strictly between the ends; e.g. (0,0) to (80,0) gives
		// circles at x = 2 to 78, since the ends are drawn by the caller.
		Vector2 inc = (destiny - origin) / precision;
		Vector2 mov = origin;
		Vector2 current;
		// draw a circle filling the gaps in between ever calculated position
		for (int i = 1; i < precision; i++) {
			current = mov + inc;
			DrawCircleOnHeadUsingMousePosition (current, width);
			mov = current;
		}
	}


	void drawPointsBetween(List<Vector3> dots, Vector2 origin, Vector2 destiny, int precision, int width, List<RaycastHit> hits) {
		Vector2 inc = (destiny - origin) / precision;
		Vector2 mov = origin;
		Vector2 current;


		// draw a circle filling the gaps in between ever calculated position
		for (int i = 1; i < precision; i++) {
			current = mov + inc;
			DrawCircleOnHeadUsingMousePositionSavingDots(dots, current, width, hits);
			mov = current;
		}
	}


	void DrawCircleOnHeadUsingMousePositionSavingDots(List<Vector3> dots, Vector2 mousePosition, int width, List<RaycastHit> hits) {
		//Fire ray casted from Camera to point
		RaycastHit hit;
		int layerMask = LayerMask.GetMask ("Default");
		Ray ray = Camera.main.ScreenPointToRay(mousePosition);

		// If we hit something...
		if (Physics.Raycast (ray, out hit, 100, layerMask)) {
			if (hit.transform.tag == "Head") {
				// textureCoord is only filled in for MeshCollider hits; with other colliders the
				// circle lands at pixel 0,0.
				Vector2 pixelUV = hit.textureCoord;
				// UVs run from 0 to 1; e.g. u 0.5 on a 1024 wide texture gives pixel 512.
				pixelUV.x *= modifiedTexture.width;
				pixelUV.y *= modifiedTexture.height;

				dots.Add (hit.point);
				if (hits != null)
					hits.Add (hit);

				Circle ((int)pixelUV.x, (int)pixelUV.y, width, UnityEngine.Color.black);
			}
		}
	}


	/// <summary>
	/// On false, hit may still hold a non-head object or be empty, so callers must check the result
	/// before using it.
	/// </summary>
	public static bool findHit(Vector2 mousePosition, out RaycastHit hit) {
		//Fire ray casted from Camera to point
		int layerMask = LayerMask.GetMask ("Default");
		Ray ray = Camera.main.ScreenPointToRay(mousePosition);

		// If we hit something...
		if (Physics.Raycast (ray, out hit, 100, layerMask)) {
			if (hit.transform.tag == "Head") {
				return true;
			}
		}
		return false;
	}


	/**
	 * Draws the circle using the current mouse position
	 */ 
	void DrawCircleOnHeadUsingMousePosition(Vector2 mousePosition, int width) {
		//Fire ray casted from Camera to point
		RaycastHit hit;
		int layerMask = LayerMask.GetMask ("Default");
		Ray ray = Camera.main.ScreenPointToRay(mousePosition);

		// If we hit something...
		if (Physics.Raycast (ray, out hit, 100, layerMask)) {
			if (hit.transform.tag == "Head") {
				Vector2 pixelUV = hit.textureCoord;
				pixelUV.x *= modifiedTexture.width;
				pixelUV.y *= modifiedTexture.height;
				Circle ((int)pixelUV.x, (int)pixelUV.y, width,
					UnityEngine.Color.black);
			}
		}
	}


	/**
	 *  Place a electrode in the head if it is possible
	 */ 
	void putElectrode() {
		if (Input.GetMouseButtonDown (0) && ElectrodeButton.ElectrodeSelected()) {
			PlaceAndElectrode ();
		}
	}


	/**
	 * @Updates
	 * Rotate the model using the mouse.
	 */ 
	IEnumerator Rotate() {
		while (true) {
			hor = xSpeed * Input.GetAxis ("Mouse X");
			ver = ySpeed * Input.GetAxis ("Mouse Y");
			// Mouse X is negated so dragging right turns the head the opposite way round the world
			// Y axis.
			transform.Rotate (ver, -hor, 0, Space.World);
			yield return null;
		}
	}


	public void PlaceAndElectrode() {
		ElectrodeButton currentButton = ElectrodeButton.GetCurrentElectrodeButton ();
		string nameCurrentElectrode = currentButton.ElectrodeName;

		// If the mouse is on a UI element, do nothing.
		if (MouseOverUI.CheckMouseOverUI()) return;

		RaycastHit hit;
		int layerMask = LayerMask.GetMask ("Default");
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

		if (Physics.Raycast (ray, out hit, 100, layerMask)) {
			if (hit.transform.tag == "Head") {
				newElectrode = true;
				GameObject eeg;

				EEGElectrodeController.Instance.CreateEEGElectrode (hit, out
					eeg, this.TheHead.transform);
				EEGElectrodeController.Instance.AddElectrode (nameCurrentElectrode, eeg);

				// The hit is converted to head local space so the feedback does not depend on the
				// current rotation.
				bool correctFeedBackResult = FeedbackSystem.Instance.CalculateFeedBack
					(this.TheHead.transform.InverseTransformPoint(hit.point));

				// Generate the marks for the current electrode
				List<float> marks = FeedbackSystem.Instance.FeedbackAxes_.GetMarks ();
				ScoreController.Instance.AddMarks (nameCurrentElectrode, marks);

				// Correct placements are validated and blocked; a wrong placement on a now blocked
				// electrode is invalidated; otherwise newElectrode stays true and the electrode
				// remains open.
				if (correctFeedBackResult) {
					currentButton.ValidateElectrode ();

					// Invoke looks the method up by name, so renaming HideFeedBack stops this call
					// without any compile error.
					Invoke ("HideFeedBack", hideFeedbackTime);
					NotificationController.Instance.AddMessage (NotificationController.CORRECT_ELECTRODE_MSG,
						NotificationController.goodNotificationColor);
					ScoreController.Instance.Block (nameCurrentElectrode);
					EEGElectrodeController.Instance.HighLightElectrode (nameCurrentElectrode,
						EEGElectrodeController.OK_EEG_COLOR);
					EEGElectrodeController.Instance.DeleteElectrodes (nameCurrentElectrode, eeg);
					newElectrode = false;
				} else if (ScoreController.Instance.IsBlocked (nameCurrentElectrode)) {
					currentButton.InvalidateElectrode ();
					ScoreController.Instance.Block (nameCurrentElectrode);

					Invoke ("HideFeedBack", hideFeedbackTime);
					NotificationController.Instance.AddMessage (NotificationController.MAX_NUM_TRIES_MSG,
						NotificationController.errorNotificationColor);
					EEGElectrodeController.Instance.HighLightElectrode (nameCurrentElectrode,
						EEGElectrodeController.ERROR_EEG_COLOR);
					EEGElectrodeController.Instance.DeleteElectrodes (nameCurrentElectrode, eeg);
					CurrentElectrodeText.SetMessage (string.Empty);
					ElectrodeNumberAttempts.ShowNumberAttempts (string.Empty);
					newElectrode = false;
				} else {
					EEGElectrodeController.Instance.HighLightElectrode (nameCurrentElectrode,
						EEGElectrodeController.SELECTION_ELECTRODE_COLOR);
					EEGElectrodeController.Instance.DeleteElectrodes (nameCurrentElectrode, eeg);
				}

				FeedBackSelection.Instace.ShowContentFeedbackSystems ();
				if (newElectrode) {
					CurrentElectrodeText.SetMessage (nameCurrentElectrode);
					ElectrodeNumberAttempts.ShowNumberAttempts (nameCurrentElectrode);
				} else {
					CurrentElectrodeText.SetMessage (string.Empty);
					ElectrodeNumberAttempts.SetMessage (string.Empty);
				}
			}
		}
	}

	public void HideFeedBack() {
		// if the electrode has not been blocked, then don't hide the content
		if (!(ElectrodeButton.ElectrodeSelected() && newElectrode))
			FeedBackSelection.Instace.HideContentFeedbackSystems ();
	}


	/*
	 * Delete how many electrodes are in the coordinates selected by the user
	 */ 
	public void DeleteSelectedElectrode()
	{
		GameObject electrodeFound;

		if (Input.GetMouseButtonDown (0) && GetSelectedElectrode (out electrodeFound)) {
				GameObject eeg = electrodeFound.transform.parent.gameObject;
				string electrodeName = electrodeFound.GetComponent<EEGElectrode>().ElectrodeName;

				List<GameObject> electrodesOfTheSameName = EEGElectrodeController.Instance.GetEEGs(electrodeName);

				// Feedback is hidden only when the clicked object is the last entry stored for
				// that name.
				if (electrodesOfTheSameName != null && electrodesOfTheSameName.Count > 0 && electrodesOfTheSameName[electrodesOfTheSameName.Count - 1].Equals(eeg))
					FeedBackSelection.Instace.HideContentFeedbackSystems ();

				EEGElectrodeController.Instance.DeleteElectrodes (electrodeName, null);
				NotificationController.Instance.AddMessage (NotificationController.DELETED_ELECTRODE_MSG,
					NotificationController.goodNotificationColor);
		}
	}


	public bool GetSelectedElectrode(out GameObject electrode) {
		int layerMask = LayerMask.GetMask ("ElectrodeLayer");
		electrode = null;
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

		if (Physics.Raycast (ray, out hit, 100, layerMask)) {
			if (hit.transform.tag == "Electrode") {
				electrode = hit.transform.gameObject;
				return true;
			}
		}
		return false;
	}


	/**
	 * gets if the x and y coordinates given, are inside the boundaries of head.
	 * return true if yes
	 */
	public bool hitTheHead (Vector2 point) {
		RaycastHit hit;                                              //Allow us to see what we hit.
		Ray ray = Camera.main.ScreenPointToRay (point); //We create rays with origin and direction

		// Unlike findHit, this ray has no layer mask, so an object on any layer in front of the
		// head blocks it.
		if (Physics.Raycast (ray, out hit, 100)) {

			//Check if we hit the object we want.
			if (hit.transform.tag == "Head") return true;
		}
		return false;
	}


	/*
	 * Given a conditions, get the triangles of the object.
	 */
	public int[] GetTrianglesIndexesOfHit(RaycastHit data)
	{
		int[] indices = new int[3];
		for(int x = 0; x < 3; ++x)
		{	//Get the index of every vertex in the triangle
			// Triangles hold three vertex indices each; e.g. triangleIndex 10 reads tris[30],
			// tris[31] and tris[32].
			indices[x] = tris[data.triangleIndex*3 + x];
		}
		return indices;
	}


	/* 
	 * Calculate the avarage of all normals of a triangle .
	 */ 
	public Vector3 GetAvarageOfNormals(int[] indexes) {
		Vector3 avarage = Vector3.zero;
		for(int x = 0; x < indexes.Length; ++x)
		{	//Get all the index
			avarage += TheHead.transform.TransformDirection(normals[indexes[x]]);
		}
		// Dividing by 3 does not change the direction, so the result is the normalised sum for any
		// number of indexes.
		return (avarage/3).normalized;
	}

	/**
	 * Get the triangles, normal and vertex of the head.
	 */ 
	void GetModelTopo() {
		// MeshFilter.mesh returns this object's own mesh instance, and the arrays are copied once,
		// so later mesh changes are not seen by the cached vertices, normals and triangles.
		headMesh = TheHead.GetComponent<MeshFilter>().mesh;
		headRend = TheHead.GetComponent<Renderer>();
		verts = headMesh.vertices;
		normals = headMesh.normals;
		tris = headMesh.triangles;

		RenewTexture ();
	}


	/* 
	 * Renew the projected texture
	 */ 
	public void RenewTexture () {
		// Painting works on a copy, which keeps the source texture intact for undo. The undo lists
		// are not cleared here, so older entries still refer to the discarded copy's pixels.
		modifiedTexture = Instantiate(texture);
		ModifyMaterialMaps (modifiedTexture);
		headRend.material.mainTexture = modifiedTexture;

	}


	/**
	 * Changes the material maps using the texture that you enter.
	 **/ 
	void ModifyMaterialMaps(Texture replace) {
		Material[] _materials; 

		// Renderer.materials returns copies, so the array has to be assigned back for the texture
		// change to show.
		_materials = headRend.materials;
		_materials[0].SetTexture("_MainTex", replace);
		headRend.materials = _materials;
		headRend.UpdateGIMaterials();
	}


	/* 
	 * Tells you if the given x and y are inside the boundaries of texture.
	 * return: true if it is. 
	 */ 
	public bool InsideBoundaries (int x, int y) {
		// Only the upper bounds are tested; the lower bound relies on Circle wrapping negative
		// coordinates.
		if (!(x < modifiedTexture.width && x < modifiedTexture.width && y < modifiedTexture.height && y < modifiedTexture.height)) {
			return false;
		}
		return true;
	}


	/**
	 * Draw a circle in the specific point and with the size given.
	 */
	public void Circle(int cx, int cy, int r, UnityEngine.Color col) 
	{
		int x, y, px, nx, py, ny, d;
		int texWidth = modifiedTexture.width, texHeight = modifiedTexture.height;

		// Fills a disc one column at a time and mirrors it to four quadrants; e.g. r 4, x 2 gives
		// d = ceil(sqrt(12)) = 4, so the disc is slightly larger than an exact one.
		for (x = 0; x <= r; x++) 
		{
			d = (int)UnityEngine.Mathf.Ceil(UnityEngine.Mathf.Sqrt(r * r - x * x));
			for (y = 0; y <= d; y++)
			{
				// Coordinates wrap around the texture, so a circle crossing the seam continues on
				// the other side; e.g. width 1024, cx 1022, x 4 gives 1026, which becomes 2.
				px = cx + x >  texWidth   ?  cx + x -  texWidth : cx + x;
				nx = cx - x <  0          ?  texWidth + (cx - x): cx - x;
				py = cy + y >  texHeight  ?  cy + y - texHeight: cy + y;
				ny = cy - y <  0 		  ?  texHeight + (cy - y): cy - y;

				// The colour test records each pixel once per stroke: pixels on the x = 0 or y = 0
				// axes are reached more than once, and pixels already black are neither recorded
				// nor later restored by undo.
				if (InsideBoundaries(px, py) && modifiedTexture.GetPixel(px, py) != col)
				{
					coordXModifTeture.Add(px);
					coordYModifTeture.Add(py);
					modifiedTexture.SetPixel(px, py, col);
				}
				if (InsideBoundaries(nx, py) && modifiedTexture.GetPixel(nx, py) != col)
				{
					coordXModifTeture.Add(nx);
					coordYModifTeture.Add(py);
					modifiedTexture.SetPixel(nx, py, col);
				}
				if (InsideBoundaries(px, ny) && modifiedTexture.GetPixel(px, ny) != col)
				{
					coordXModifTeture.Add(px);
					coordYModifTeture.Add(ny);
					modifiedTexture.SetPixel(px, ny, col);
				}
				if (InsideBoundaries(nx, ny) && modifiedTexture.GetPixel(nx, ny) != col)
				{
					coordXModifTeture.Add(nx);
					coordYModifTeture.Add(ny);
					modifiedTexture.SetPixel(nx, ny, col);
				}
			}
		}
	}


	/*
	 * Getter and setter to know if you want to save the current line.
	 */ 
	public bool SaveLineFlag {
		// These setters ignore the value until a first section exists.
		set {
			if (this.createdLine)
				this.saveLineFlag = value;
		}
		get {
			return this.saveLineFlag;
		}
	}


	/*
	 * Getter and setter to know if you want to undo the current line.
	 */
	public bool UndoLineFlag {
		set {
			if (this.createdLine)
				undoLineFlag = value;
		}
		get {
			return undoLineFlag;
		}
	}


	/*
	 * Getter and setter to know if you want to discart the current line.
	 */ 
	public bool DiscartLineFlag {
		set {
			if (this.createdLine)
				this.discartLineFlag = value;
		}
		get {
			return discartLineFlag;
		}
	}


	/* 
	 * Interface to draw the lines in the head and save them in the 
	 * database depending of the data lines.
	 */ 
	void drawLines() {
		if (Input.GetMouseButtonDown (0)) {
			if (MouseOverUI.CheckMouseOverUI ()) {
				return;
			} else {
				RaycastHit hit = new RaycastHit ();

				/* New Line */ 
				if (newLine) {

					if (! findHit (Input.mousePosition, out hit)) {
						print ("Origin: out of the head");
						this.newLine = true;
						return;
					} else {
						print ("Origin: Good");
						this.newLine = false;
						this.justOne = true;
						this.previousDot = Input.mousePosition;
						// Only the rotation of the head is applied here and undone at the
						// TransformDirection call below, so the stored point follows the head's
						// turning while translation and scale are ignored.
						this.localPoint = TheHead.transform.InverseTransformDirection (hit.point);
						timer = 0;
					}
				} 
				/*Else*/
				else {

					if (!findHit (Input.mousePosition, out hit)) {
						print ("end: out of the head");
						return;
					}

					Vector3 throughHead = TheHead.transform.TransformDirection (localPoint);
					Vector2 throughHead2d = Camera.main.WorldToScreenPoint (throughHead);

					RaycastHit through;
					findHit (throughHead2d, out through);

					// If the previous point has turned out of view or behind other geometry, the
					// ray from its screen position lands elsewhere, and a distance over 0.015
					// rejects the section.
					if (Vector3.Distance (throughHead, through.point) > 0.015f) {
						print ("Error: The ratated point is in other place!");
						NotificationController.Instance.AddMessage (NotificationController.INCORRECT_LINE_MSG, NotificationController.errorNotificationColor);
						return;
					} 
					// Is correct!
					else {
						previousDot = throughHead2d;
					}

					if (justOne) {
						this.line = new Line ();
						this.justOne = false;
					}

					this.line.CreateSection ();

					line.AddHitToSection (through);

					// It exists a path to the final section
					if (! line.Transform2dScreenDotsIntoHitPointsLine (CalculateDotsBetweenOriginDest (previousDot, Input.mousePosition, 50))) {
						NotificationController.Instance.AddMessage (NotificationController.INCORRECT_LINE_MSG, NotificationController.errorNotificationColor);
						return;
					}

					line.AddHitToSection (hit);

					line.DrawGeneratingNextSection ();

					this.previousDot = Input.mousePosition;
					this.localPoint = TheHead.transform.InverseTransformDirection (hit.point);
					this.createdLine = true;
				} // end clicking the first time.
			} // end else if mouseOverUI
		}

		// It's switch to 0 when you create the first section.
		if (createdLine) {

			timer += Time.deltaTime;

			// Save the line
			if (Input.GetKeyDown (KeyCode.Return) || saveLineFlag) {
				this.newLine = true;

				if (SceneData.showPercentages)
					this.line.DrawMarksLine (MenuInteraction.Instance.GetOptionPercentage (),
						MenuInteraction.Instance.GetPercentageOption ());
				else
					this.line.DrawMarksDistanceLine (MenuInteraction.Instance.GetPercentageOption ());

				ListLineController.Instance.AddLine (line);
				this.createdLine = false;
				this.saveLineFlag = false;
			// Delete last section
			} else if (Input.GetKeyDown (KeyCode.Escape) || undoLineFlag) {
				// Read before removal so the next section starts from the start of the removed
				// one.
				localPoint = line.GetFirstLocalPointOfTheCurrentSection ();
				line.RemoveLastSection (true);

				if (line.Empty) {
					this.createdLine = false;
					this.newLine = true;
				}

				NotificationController.Instance.AddMessage (NotificationController.DELETE_SECTION_LINE_MSG);

				this.undoLineFlag = false;
			// Delete all line
			} else if (Input.GetKeyDown (KeyCode.Delete) || discartLineFlag) {
				this.line.DeleteLine ();

				NotificationController.Instance.AddMessage (NotificationController.DELETE_LINE_MSG);

				this.createdLine = false;
				this.newLine = true;
				this.discartLineFlag = false;
			// Remind to save the line
			} else if (timer > 9) {
				NotificationController.Instance.AddMessage (NotificationController.SAVE_LINE_MSG,
														NotificationController.warningNotificationColor);
				timer = 0;
			}
		}
	}

	public void ChangeActivationOfTheRotation ()
	{
		rotationIsActivated = !rotationIsActivated;
	}

	public bool IsRotationActivated ()
	{
		return rotationIsActivated;
	}


	/* 
	 * Create the hitpoints depending of the screen dots.
	 * Every pixel in the screen generates a hitpoint.
	 */
	public List<RaycastHit> Transform2dScreenDotsIntoHitPointsLine (List<Vector2> screenDots) {
		// Screen points that miss the head are dropped, so the result can be shorter than the
		// input.
		List<RaycastHit> hitDots = new List<RaycastHit> ();

		foreach (Vector2 screenDot in screenDots) {
			RaycastHit hit = new RaycastHit ();

			if (findHit (screenDot, out hit)) {
				hitDots.Add (hit);
			}
		}
		return hitDots;
	}


	/* 
	 * create all the dot between the origin and the dest.
	 * precision sets the number of dots created
	 */ 
	public List<Vector2> CalculateDotsBetweenOriginDest (Vector2 origin, Vector2 destiny, int precision) {
		// Returns precision - 1 points, ends excluded; e.g. (0,0) to (100,0) with 50 gives (2,0)
		// to (98,0), 49 points.
		Vector2 inc = (destiny - origin)/precision;
		Vector2 mov = origin;
		Vector2 current;
		List<Vector2> dots = new List<Vector2> ();

		for (int i = 1; i < precision; i++) {
			current = mov + inc;
			dots.Add (current);
			mov = current;
		}
		return dots;
	}


	/* 
	 * Calculate the total distance of all the current point.
	 */
	public float GetDistance(List<Vector3> points)
	{
		float distance = 0;
		// Sums consecutive segment lengths; zero or one point gives 0.
		for (int i = 0; i < points.Count - 1; i++)
		{
			Vector3 origin = points [i];
			Vector3 destiny = points [i + 1];
			distance += Vector3.Distance (origin, destiny);
		}
		return distance;
	}


	/*
	 * Check if the given electrode (only the mesh collider)
	 * is intersecting with any of the other ones.
	 */
	bool IsIntersectingWithOther (GameObject go, List<GameObject> electrodes) {

		// Check if all the others electrodes don't collide
		for (int i = 0; i < electrodes.Count; i++) {
			// Axis-aligned bounds are compared, so boxes can overlap while the meshes do not; if
			// go itself is in the list it always returns true.
			MeshCollider mc = electrodes [i].GetComponentInChildren<MeshCollider> ();

			if (go.GetComponentInChildren<MeshCollider> ().bounds.Intersects (mc.bounds)) {
				return true;
			}
		}
		return false;
	}

	/*
	 * Create the spheres that detect the collisions.
	 */ 
	public GameObject CreateSphere(Vector3 point, Color c) {
		float newScale = 0.05f;
		Debug.Log ("Me has creado!");
		GameObject gameObject = GameObject.CreatePrimitive (PrimitiveType.Sphere);
		Vector3 scale = new Vector3 (newScale, newScale, newScale);
		gameObject.transform.position = point;
		gameObject.GetComponent<Renderer> ().material.color = c;
		gameObject.transform.localScale = scale;
		// Disabled so the spheres do not block raycasts against the head.
		gameObject.GetComponent<Collider> ().enabled = false;
		gameObject.GetComponent<SphereCollider> ().enabled = false;
		// Parenting keeps the world position and scale, so the sphere stays at point with size
		// 0.05.
		gameObject.transform.SetParent (TheHead.transform);
		return gameObject;
	}


	public float timer;
}
