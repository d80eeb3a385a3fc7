/*
 * Represents one cell of a number puzzle grid as a Unity object. The cell holds its entered
 * number, its solution value in numberKey, its clue status and up to n pencil notes. Awake runs
 * Main to find the scene's selector and target objects, then Start runs Init, which sizes the
 * per-value arrays from GridClass.n and builds a hidden noteBook child to hold note symbols. Mouse
 * or single-touch input records press timing in GridClass statics, and a short press queues the
 * cube, which SelectCube then selects on the next OnGUI pass. SetNumber and SetNote place symbol
 * prefabs, keep GridClass's correct count and win flags in step, and push auto-note updates to
 * neighbours.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CubeClass : MonoBehaviour
{
	public int face;
	public int level;
	public int slice;

	public GameObject grid;

	public GridClass gridClass;

	public GameObject gui;

	public GUIClass guiClass;

	[NonSerialized]
	public static int n;

	[NonSerialized]
	public static float nSqrt;

	public int[] tried;

	public float[] prob;

	public bool initialized;

	public bool isDetermined;

	public bool clicked;

	public bool cubeSelected;

	public CubeClass selectedCubeClass;

	public GameObject cubeSelector;

	public bool isVisible;

	public int number;

	public int previousNumber;

	public bool isClue;

	/// <summary>
	/// The value this cell must hold. SetNumber compares against it to count correct cells, and
	/// DisplayError compares against it to flag wrong ones.
	/// </summary>
	public int numberKey;

	public GameObject numberSymbol;

	public GameObject NumberTarget;

	public bool enableAutoNotes;

	/// <summary>
	/// notes[v] equals v while note v is shown and 0 otherwise; noteCount counts the non-zero
	/// entries.
	/// </summary>
	public int[] notes;

	/// <summary>
	/// customRemovedAutoNotes[v] equals v after the player removes auto note v, so later automatic
	/// passes skip it until a manual SetNote adds it again.
	/// </summary>
	public int[] customRemovedAutoNotes;

	public GameObject[] noteSymbols;

	public float noteScale;

	public int noteCount;

	public GameObject noteBook;

	[NonSerialized]
	public static int INPUT_TYPE;

	[NonSerialized]
	public static int INPUT_MANUAL = 1;

	[NonSerialized]
	public static int INPUT_AUTO = 2;

	/// <summary>
	/// Filled outside this class; areNeighboursPopulated must be true before SetAutoNotes will run.
	/// </summary>
	public CubeClass[] neighbours;

	public int neighbourCount;

	public bool areNeighboursPopulated;

	public bool debugSelect;

	public bool touched;

	public int layerMask;

	public bool debugDoTouch;

	[NonSerialized]
	public static bool debugSetNumber;

	/// <summary>
	/// Runs once, guarded by initialized, and resets the cell to empty with no notes and every
	/// probability set to 1/n.
	/// </summary>
	public virtual void Init()
	{
		if (!initialized)
		{
			int num = 0;
			grid = GameObject.Find("Grid");
			gridClass = (GridClass)grid.GetComponent(typeof(GridClass));
			gui = GameObject.Find("GUI");
			guiClass = (GUIClass)gui.GetComponent(typeof(GUIClass));
			n = GridClass.n;
			nSqrt = Mathf.Sqrt(n);
			isVisible = true;
			isDetermined = false;
			tried = new int[n + 1];
			prob = new float[n + 1];
			number = 0;
			previousNumber = 0;
			isClue = false;
			// ResetNotes returns at once when noteCount is zero; the note arrays are then rebuilt
			// from scratch below.
			ResetNotes();
			notes = new int[n + 1];
			customRemovedAutoNotes = new int[n + 1];
			noteSymbols = new GameObject[n + 1];
			noteScale = 1f / nSqrt;
			noteCount = 0;
			// The noteBook is an invisible cube parented to this cell. Every note symbol is
			// parented to it, so Update can turn all notes toward the camera with one LookAt.
			if (!noteBook)
			{
				noteBook = GameObject.CreatePrimitive(PrimitiveType.Cube);
				noteBook.name = "noteBook";
				noteBook.renderer.enabled = false;
				noteBook.transform.localScale = new Vector3(1, 1, 1);
				noteBook.transform.localRotation = base.gameObject.transform.rotation;
				noteBook.transform.localPosition = base.gameObject.transform.position;
				noteBook.transform.parent = base.gameObject.transform;
				noteBook.layer = GridClass.UNITY_LAYER_IGNORE_RAYCAST;
			}
			for (num = 0; num <= n; num++)
			{
				tried[num] = 0;
				prob[num] = 1f / n;
				notes[num] = 0;
				noteSymbols[num] = null;
			}
			// For n = 9 and nSqrt = 3 this gives 8 * 3 + 2 * 2 * 3 = 24 + 12 = 36 neighbour slots.
			neighbourCount = (int)((n - 1) * 3 + Mathf.Pow(nSqrt - 1, 2) * 3);
			neighbours = new CubeClass[neighbourCount];
			areNeighboursPopulated = false;
			initialized = true;
		}
	}

	/// <summary>
	/// Awake runs before Start, so Main's scene lookups are done before Init runs.
	/// </summary>
	public virtual void Awake()
	{
		Main();
	}

	public virtual void Start()
	{
		Init();
	}

	public virtual void OnMouseDown()
	{
		// A press begins as a drag; only a short enough release in OnMouseUp turns it into a
		// click.
		GridClass.mouseDragged = true;
		GridClass.mouseClicked = false;
		GridClass.mouseDownTime = Time.time;
		if (debugSelect)
		{
			Debug.Log("Cube.OnMouseDown: Cube select mouse down: " + base.gameObject.name);
		}
	}

	public virtual void OnMouseUp()
	{
		GridClass.mouseClicked = false;
		GridClass.mouseUpTime = Time.time;
		GridClass.mouseClickedTime = GridClass.mouseUpTime - GridClass.mouseDownTime;
		if (debugSelect)
		{
			Debug.Log("Cube.OnMouseUp: mouse up cube: " + base.gameObject.name);
		}
		// A release counts as a click only when the press lasted no longer than mouseClickTime.
		// With a limit of 0.3 s, a 0.2 s press clicks and a 0.5 s press stays a drag.
		if (!(GridClass.mouseClickedTime > GridClass.mouseClickTime))
		{
			clicked = true;
			GridClass.mouseDragged = false;
			GridClass.mouseClicked = true;
			if (!GridClass.gameWon)
			{
				// While the game is won no cube is queued, so selection stops changing.
				GridClass.selectionProcessingCube = base.gameObject;
			}
			if (debugSelect)
			{
				Debug.Log("Cube.OnMouseUp: clicked cube: " + base.gameObject.name);
			}
		}
	}

	/// <summary>
	/// Works on whichever cube GridClass.selectedCube names. It parks the shared selector at (100,
	/// 100, 100), detaches it, and clears both selection flags.
	/// </summary>
	public virtual void DeselectCube(GameObject selectedCube)
	{
		selectedCubeClass = (CubeClass)GridClass.selectedCube.GetComponent(typeof(CubeClass));
		cubeSelector.transform.position = new Vector3(100, 100, 100);
		cubeSelector.transform.rotation = new Quaternion(0, 0, 0, 0);
		cubeSelector.transform.parent = null;
		if (debugSelect)
		{
			Debug.Log("Cube.DeselectCube: Deselected cube: " + GridClass.selectedCube.name + " by cube: " + base.gameObject.name);
		}
		selectedCubeClass.cubeSelected = false;
		GridClass.selectedCube = null;
	}

	/// <summary>
	/// Called on every OnGUI pass. Only the cube stored in selectionProcessingCube reacts, and only
	/// while mouseClicked is set, so clearing both at the end makes one click toggle selection just
	/// once.
	/// </summary>
	public virtual void SelectCube()
	{
		if (!GridClass.gamePaused && GridClass.mouseClicked && GridClass.selectionProcessingCube == base.gameObject)
		{
			if (!cubeSelected)
			{
				// Only one cube stays selected, so the current one is released first.
				if (GridClass.selectedCube)
				{
					DeselectCube(GridClass.selectedCube);
				}
				cubeSelected = true;
				cubeSelector.transform.position = base.gameObject.transform.position;
				cubeSelector.transform.rotation = base.gameObject.transform.rotation;
				cubeSelector.transform.parent = base.gameObject.transform;
				GridClass.selectedCube = base.gameObject;
			}
			else
			{
				DeselectCube(base.gameObject);
			}
			GridClass.mouseClicked = false;
			GridClass.selectionProcessingCube = null;
		}
	}

	public virtual void OnGUI()
	{
		SelectCube();
	}

	public virtual void DoTouch()
	{
		Touch touch = default(Touch);
		Ray ray = default(Ray);
		RaycastHit hitInfo = default(RaycastHit);
		Vector2 guiPosition = default(Vector2);
		// Touch handling runs only for a visible cube, a single finger, and a MOTIONTYPE of at
		// most 1.
		if (isVisible && GridClass.MOTIONTYPE <= 1 && Input.touchCount == 1)
		{
			touch = Input.GetTouch(0);
			guiPosition.x = touch.position.x;
			// The y value is flipped because GUI coordinates count from the top of the screen and
			// touch coordinates count from the bottom.
			guiPosition.y = Screen.height - touch.position.y;
			if (touch.phase == TouchPhase.Began && !touched)
			{
				// Touches that land on GUI areas are left to the GUI.
				if (GUIClass.Contains(guiPosition))
				{
					return;
				}
				ray = Camera.main.ScreenPointToRay(touch.position);
				if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, layerMask) && hitInfo.transform == base.gameObject.transform)
				{
					if (debugDoTouch)
					{
						Debug.Log("Cube.DoTouch: New touch event at postion " + guiPosition);
					}
					touched = true;
					gridClass.touchCount = Input.touchCount;
					// Clears the pending touch on the previously touched cube, so only one cube
					// waits for a touch to end.
					if (GridClass.touchedCube)
					{
						((CubeClass)GridClass.touchedCube.GetComponent(typeof(CubeClass))).touched = false;
					}
					GridClass.touchedCube = base.gameObject;
					if (debugDoTouch)
					{
						Debug.Log("Cube.DoTouch: TouchPhase.Began on " + base.gameObject.name);
					}
					OnMouseDown();
				}
			}
			else
			{
				// End handling applies only to this cube's pending touch, once the finger lifts or
				// the touch is cancelled.
				if (!touched || (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled))
				{
					return;
				}
				ray = Camera.main.ScreenPointToRay(touch.position);
				if (Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, layerMask) && hitInfo.transform == base.gameObject.transform && touched && GridClass.touchedCube == base.gameObject)
				{
					// Reuses the mouse-up timing, so taps follow the same click-time rule as the
					// mouse.
					OnMouseUp();
					if (clicked)
					{
						GridClass.MOTIONTYPE = GridClass.MOTIONTAP;
						if (debugDoTouch)
						{
							Debug.Log("Cube.DoTouch: " + Input.touchCount + " finger MOTIONTYPE = " + GridClass.MOTIONNAMES[GridClass.MOTIONTAP]);
						}
					}
					if (debugDoTouch)
					{
						Debug.Log("Cube.DoTouch: Touch " + GridClass.MOTIONNAMES[GridClass.MOTIONTYPE] + " event ended on " + base.gameObject.name);
					}
					touched = false;
					gridClass.touchCount = 0;
					GridClass.touchedCube = null;
				}
			}
		}
	}

	public virtual void ColorNumber(Color color)
	{
		gridClass.ColorNumber(color, numberSymbol);
	}

	/// <summary>
	/// Places, replaces or clears this cell's number. It also moves GridClass.numberCorrectCount up
	/// or down and sets or clears the win flags whenever a value matching numberKey is added or
	/// removed.
	/// </summary>
	public virtual void SetNumber(int num)
	{
		GameObject symbol = null;
		bool gridIsShuffling = false;
		bool gridIsClueSetting = false;
		bool gridIsResetting = false;
		Vector3 position = default(Vector3);
		float offsetX = 0f;
		float offsetY = 0.2f;
		float offsetZ = 0f;
		if (gridClass)
		{
			gridIsShuffling = GridClass.isShuffling;
			gridIsClueSetting = GridClass.isClueSetting;
			gridIsResetting = GridClass.isResetting;
		}
		else
		{
			Debug.LogError("Cube.SetNumber: ERROR: gridClass not initialized!");
		}
		// Clue cells are locked, except while the grid shuffles or resets.
		if (isClue && !gridIsShuffling && !gridIsResetting)
		{
			return;
		}
		// Clears the cell. If number is 5, SetNumber(5) clears it unless clues are being set;
		// SetNumber(0) always clears.
		if (num == number && !gridIsClueSetting || num == 0)
		{
			// The correct count changes only outside shuffles and resets, so bulk grid changes do
			// not move the score.
			if (number == numberKey && !gridIsShuffling && !gridIsResetting)
			{
				GridClass.numberCorrectCount--;
				if (debugSetNumber)
				{
					Debug.Log(base.gameObject.name + ".SetNumber=" + number + ", Number correct -= " + GridClass.numberCorrectCount + " / " + GridClass.numberTotal + " (Toggle previous number)");
				}
				if (GridClass.gameWon)
				{
					GridClass.gameWon = false;
					GUIClass.doGameWon = false;
				}
			}
			previousNumber = number;
			number = 0;
			if (numberSymbol)
			{
				UnityEngine.Object.Destroy(numberSymbol);
				numberSymbol = null;
			}
			// Emptying the cell frees its value, so this cell rebuilds its notes and tells each
			// neighbour.
			if (GridClass.doAutoNotes && !gridIsShuffling && !gridIsResetting)
			{
				SetAutoNotes();
				NotifyNeighboursSend();
			}
		}
		else
		{
			if (number != 0)
			{
				if (numberSymbol)
				{
					UnityEngine.Object.Destroy(numberSymbol);
					numberSymbol = null;
					if (number == numberKey && !gridIsShuffling && !gridIsResetting)
					{
						GridClass.numberCorrectCount--;
						if (debugSetNumber)
						{
							Debug.Log(base.gameObject.name + ".SetNumber=" + number + ", Number correct -= " + GridClass.numberCorrectCount + " / " + GridClass.numberTotal + " (Remove previous number)");
						}
						if (GridClass.gameWon)
						{
							GridClass.gameWon = false;
							GUIClass.doGameWon = false;
						}
					}
				}
				previousNumber = number;
			}
			number = num;
			// Entering a number clears the cell's notes, except during bulk grid operations.
			if (GridClass.doAutoNotes || noteCount > 0)
			{
				if (!gridIsShuffling && !gridIsClueSetting && !gridIsResetting)
				{
					ResetNotes();
				}
			}
			switch (number)
			{
			case 1:
				symbol = GridClass.numSym1;
				break;
			case 2:
				symbol = GridClass.numSym2;
				break;
			case 3:
				symbol = GridClass.numSym3;
				break;
			case 4:
				symbol = GridClass.numSym4;
				break;
			case 5:
				symbol = GridClass.numSym5;
				break;
			case 6:
				symbol = GridClass.numSym6;
				break;
			case 7:
				symbol = GridClass.numSym7;
				break;
			case 8:
				symbol = GridClass.numSym8;
				break;
			case 9:
				symbol = GridClass.numSym9;
				break;
			// A value outside 1 to 9 leaves the cell empty.
			default:
				if (numberSymbol)
				{
					UnityEngine.Object.Destroy(numberSymbol);
					numberSymbol = null;
				}
				number = 0;
				break;
			}
			if (number >= 1 && number <= 9)
			{
				position = base.gameObject.transform.position;
				position.x += offsetX;
				position.y += offsetY;
				position.z += offsetZ;
				numberSymbol = (GameObject)UnityEngine.Object.Instantiate(symbol, position, base.gameObject.transform.rotation);
				numberSymbol.transform.parent = base.gameObject.transform;
				numberSymbol.transform.LookAt(Camera.main.transform, base.gameObject.transform.up);
				SetCubeVisible();
			}
			if (number >= 1 && number <= n)
			{
				if (GridClass.doAutoNotes && !gridIsShuffling && !gridIsClueSetting && !gridIsResetting)
				{
					NotifyNeighboursSend();
				}
				if (number == numberKey && !gridIsShuffling && !gridIsResetting)
				{
					GridClass.numberCorrectCount++;
					if (debugSetNumber)
					{
						Debug.Log(base.gameObject.name + ".SetNumber=" + number + ", Number correct = " + GridClass.numberCorrectCount + " / " + GridClass.numberTotal);
					}
					// The game is won once every counted cell holds its key.
					if (GridClass.numberCorrectCount == GridClass.numberTotal)
					{
						GridClass.gameWon = true;
						GUIClass.doGameWon = true;
					}
				}
				else if (debugSetNumber)
				{
					Debug.Log(base.gameObject.name + ".SetNumber=" + number + ", Number correct = " + GridClass.numberCorrectCount + " / " + GridClass.numberTotal + " (Skip: number != numberKey: " + (number != numberKey) + ", gridIsShuffling: " + gridIsShuffling + ", gridIsResetting: " + gridIsResetting + ")");
				}
				// With error detection on, a wrong number takes the grid's errorColor; otherwise
				// it keeps numberColor.
				if (GridClass.doErrorDetection && number != numberKey)
				{
					DisplayError(true);
				}
				else
				{
					DisplayError(false);
				}
			}
		}
	}

	public virtual void DisplayError(bool show)
	{
		// An empty cell or a correct number always gets the normal color.
		if (show && number > 0 && number != numberKey)
		{
			ColorNumber(gridClass.errorColor);
		}
		else
		{
			ColorNumber(gridClass.numberColor);
		}
	}

	/// <summary>
	/// Toggles note num. Manual input always adds it, while automatic input adds it only if the
	/// player has not removed it.
	/// </summary>
	public virtual void SetNote(int num, int inputType)
	{
		GameObject symbol = null;
		bool gridIsShuffling = false;
		bool gridIsClueSetting = false;
		float offsetX = 0.4f;
		float offsetY = 0.5f;
		Vector3 localPosition = default(Vector3);
		if (gridClass)
		{
			gridIsShuffling = GridClass.isShuffling;
			gridIsClueSetting = GridClass.isClueSetting;
		}
		else
		{
			Debug.LogError("Cube.SetNumber: ERROR: gridClass not initialized!");
		}
		// An existing note is removed; with auto notes on, the removal is recorded so auto passes
		// leave it out.
		if (notes[num] == num)
		{
			if (GridClass.doAutoNotes)
			{
				customRemovedAutoNotes[num] = num;
			}
			ResetNote(num);
			return;
		}
		if (inputType == INPUT_MANUAL || (inputType == INPUT_AUTO && customRemovedAutoNotes[num] != num))
		{
			// A manual add cancels an earlier removal of the same value.
			if (inputType == INPUT_MANUAL && customRemovedAutoNotes[num] == num)
			{
				customRemovedAutoNotes[num] = 0;
			}
			notes[num] = num;
			noteCount++;
			// The notes sit in a keypad layout in noteBook space. Notes 1 to 3 form the top row at
			// +offsetY, notes 7 to 9 the bottom row, and x runs +offsetX, 0, -offsetX across each
			// row.
			switch (notes[num])
			{
			case 1:
				symbol = GridClass.numSym1;
				localPosition = new Vector3(offsetX, offsetY, 0f);
				break;
			case 2:
				symbol = GridClass.numSym2;
				localPosition = new Vector3(0f, offsetY, 0f);
				break;
			case 3:
				symbol = GridClass.numSym3;
				localPosition = new Vector3(-offsetX, offsetY, 0f);
				break;
			case 4:
				symbol = GridClass.numSym4;
				localPosition = new Vector3(offsetX, 0f, 0f);
				break;
			case 5:
				symbol = GridClass.numSym5;
				localPosition = new Vector3(0f, 0f, 0f);
				break;
			case 6:
				symbol = GridClass.numSym6;
				localPosition = new Vector3(-offsetX, 0f, 0f);
				break;
			case 7:
				symbol = GridClass.numSym7;
				localPosition = new Vector3(offsetX, -offsetY, 0f);
				break;
			case 8:
				symbol = GridClass.numSym8;
				localPosition = new Vector3(0f, -offsetY, 0f);
				break;
			case 9:
				symbol = GridClass.numSym9;
				localPosition = new Vector3(-offsetX, -offsetY, 0f);
				break;
			default:
				// Values outside 1 to 9 undo the increment above, so noteCount stays accurate.
				notes[num] = 0;
				noteCount--;
				break;
			}
			if (notes[num] >= 1 && notes[num] <= 9)
			{
				noteSymbols[num] = (GameObject)UnityEngine.Object.Instantiate(symbol, noteBook.transform.position, noteBook.transform.rotation);
				noteSymbols[num].transform.parent = noteBook.transform;
				// For n = 9 the noteScale is 1/3, so 2/3 is subtracted from each axis; a prefab at
				// unit scale ends at one third.
				noteSymbols[num].transform.localScale -= new Vector3(1f - noteScale, 1f - noteScale, 1f - noteScale);
				noteSymbols[num].transform.localPosition = localPosition;
			}
		}
		if (noteSymbols[num])
		{
			SetNoteVisibility(num, true);
		}
	}

	/// <summary>
	/// Does nothing when the note is absent, so noteCount is never decremented twice.
	/// </summary>
	public virtual void ResetNote(int num)
	{
		if (notes[num] > 0)
		{
			notes[num] = 0;
			noteCount--;
			if (noteSymbols[num])
			{
				UnityEngine.Object.Destroy(noteSymbols[num]);
				noteSymbols[num] = null;
			}
		}
	}

	public virtual void ResetNotes()
	{
		int num = 0;
		if (noteCount <= 0)
		{
			return;
		}
		for (num = 1; num <= n; num++)
		{
			if (notes[num] > 0)
			{
				ResetNote(num);
			}
		}
	}

	public virtual void SetAutoNotes()
	{
		int num = 0;
		int i = 0;
		bool inNeighbour = false;
		if (!areNeighboursPopulated)
		{
			Debug.LogError("Cube.SetAutoNotes: ERROR: Called before neighbours populated!");
			return;
		}
		// Clears all notes, then adds each value no neighbour holds. If the neighbours hold 1, 4
		// and 9, the notes become 2, 3, 5, 6, 7 and 8, less any the player removed.
		ResetNotes();
		for (num = 1; num <= n; num++)
		{
			inNeighbour = false;
			for (i = 0; i < neighbourCount; i++)
			{
				if (neighbours[i].number == num)
				{
					inNeighbour = true;
					break;
				}
			}
			if (!inNeighbour)
			{
				if (notes[num] != num)
				{
					SetNote(num, INPUT_AUTO);
				}
			}
		}
		// Notes added to a hidden cube are hidden again.
		if (!isVisible)
		{
			SetNotesVisibility(false);
		}
	}

	public virtual void NotifyNeighboursReceive(CubeClass neighbour)
	{
		// Only empty cells show notes, so only they recompute.
		if (number == 0)
		{
			SetAutoNotes();
		}
	}

	public virtual void NotifyNeighboursSend()
	{
		int num = 0;
		for (num = 0; num < neighbourCount; num++)
		{
			neighbours[num].NotifyNeighboursReceive(this);
		}
	}

	/// <summary>
	/// Moves the cube, its number symbol and that symbol's children to the default layer, then
	/// shows any notes again.
	/// </summary>
	public virtual void SetCubeVisible()
	{
		IEnumerator enumerator = null;
		Transform child = null;
		base.gameObject.layer = GridClass.UNITY_LAYER_DEFAULT;
		if (numberSymbol)
		{
			numberSymbol.layer = GridClass.UNITY_LAYER_DEFAULT;
			enumerator = numberSymbol.transform.GetEnumerator();
			while (enumerator.MoveNext())
			{
				child = (Transform)enumerator.Current;
				child.gameObject.layer = GridClass.UNITY_LAYER_DEFAULT;
			}
		}
		isVisible = true;
		if (noteCount > 0)
		{
			SetNotesVisibility(true);
		}
	}

	public virtual void SetNoteVisibility(int num, bool visible)
	{
		IEnumerator enumerator = null;
		Transform child = null;
		// A note is shown only when asked, with the cube visible and GUI note display on. Even
		// then only its child named "Cap 1" moves to the default layer; the rest stays invisible.
		if (visible && isVisible && GUIClass.doShowNotes)
		{
			if (notes[num] == 0)
			{
				return;
			}
			noteSymbols[num].layer = GridClass.UNITY_LAYER_INVISIBLE;
			enumerator = noteSymbols[num].transform.GetEnumerator();
			while (enumerator.MoveNext())
			{
				child = (Transform)enumerator.Current;
				if (child.gameObject.name == "Cap 1")
				{
					child.gameObject.layer = GridClass.UNITY_LAYER_DEFAULT;
				}
				else
				{
					child.gameObject.layer = GridClass.UNITY_LAYER_INVISIBLE;
				}
			}
		}
		else
		{
			if (notes[num] == 0)
			{
				return;
			}
			noteSymbols[num].layer = GridClass.UNITY_LAYER_INVISIBLE;
			enumerator = noteSymbols[num].transform.GetEnumerator();
			while (enumerator.MoveNext())
			{
				child = (Transform)enumerator.Current;
				child.gameObject.layer = GridClass.UNITY_LAYER_INVISIBLE;
			}
		}
	}

	public virtual void SetNotesVisibility(bool visible)
	{
		int num = 0;
		for (num = 1; num <= n; num++)
		{
			SetNoteVisibility(num, visible);
		}
	}

	/// <summary>
	/// Moves the cube, its number symbol and its notes to the invisible layer and marks the cell
	/// hidden.
	/// </summary>
	public virtual void SetCubeInvisible()
	{
		int num = 0;
		IEnumerator enumerator = null;
		Transform child = null;
		base.gameObject.layer = GridClass.UNITY_LAYER_INVISIBLE;
		if (numberSymbol)
		{
			numberSymbol.layer = GridClass.UNITY_LAYER_INVISIBLE;
			enumerator = numberSymbol.transform.GetEnumerator();
			while (enumerator.MoveNext())
			{
				child = (Transform)enumerator.Current;
				child.gameObject.layer = GridClass.UNITY_LAYER_INVISIBLE;
			}
		}
		if (noteCount > 0)
		{
			for (num = 1; num <= n; num++)
			{
				if (notes[num] > 0)
				{
					SetNoteVisibility(num, false);
				}
			}
		}
		// A hidden selected cube loses its selection, and the selector is parked the same way as
		// in DeselectCube.
		if (GridClass.selectedCube && cubeSelected)
		{
			cubeSelector.transform.position = new Vector3(100, 100, 100);
			cubeSelector.transform.rotation = new Quaternion(0, 0, 0, 0);
			cubeSelector.transform.parent = null;
			GridClass.selectedCube = null;
			cubeSelected = false;
		}
		isVisible = false;
	}

	public virtual void Update()
	{
		// Keeps NumberTarget 0.5 lower in x, 0.5 higher in y and 1 lower in z than the camera, in
		// world axes.
		Vector3 position = Camera.main.transform.position;
		position.x = Camera.main.transform.position.x - 0.5f;
		position.y = Camera.main.transform.position.y + 0.5f;
		position.z = Camera.main.transform.position.z - 1f;
		NumberTarget.transform.position = position;
		// Symbols turn toward the camera every frame; the noteBook turns only while it holds
		// notes.
		if (numberSymbol)
		{
			numberSymbol.transform.LookAt(Camera.main.transform, base.gameObject.transform.up);
		}
		if (noteCount > 0)
		{
			noteBook.transform.LookAt(Camera.main.transform, base.gameObject.transform.up);
		}
	}

	public virtual void Main()
	{
		// Empty arrays that Init later replaces with arrays of n + 1 slots.
		tried = (int[])new UnityScript.Lang.Array().ToBuiltin(typeof(int));
		prob = (float[])new UnityScript.Lang.Array().ToBuiltin(typeof(float));
		if (!cubeSelector)
		{
			cubeSelector = GameObject.Find("CubeSelector");
		}
		if (!cubeSelector)
		{
			Debug.LogError("Cube: CubeSelector not found!");
		}
		if (!NumberTarget)
		{
			NumberTarget = GameObject.Find("NumberTarget");
		}
		if (!NumberTarget)
		{
			Debug.LogError("Cube: NumberTarget not found!");
		}
		// 256 is 1 << 8, so the inverted mask lets DoTouch's raycasts hit every layer except layer
		// 8.
		layerMask = 256;
		layerMask = ~layerMask;
	}
}
