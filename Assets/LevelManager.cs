/*
 * Loads one play session's settings when Unity wakes the object and exposes them through read-only
 * properties. Awake reads the vibration flag and the level-mode flag from PlayerPrefs, numbers
 * each cube prefab by its array position, picks a level index, and fills the tile, grid size,
 * checkpoints, marble starts and blocs for that index from a fixed switch. It then turns the
 * level's list of (cube, count) pairs into a per-cube count array. Once no object tagged
 * checkpoint remains, setCheckPointOk raises the saved level and tells the menu controller the
 * level is done. The properties hold defaults or null until Awake has run.
 */
using UnityEngine;

[System.Serializable]
public class LevelManager : MonoBehaviour
{
	public CheckPointGenerator theCheckPointGeneratorScript;
	public MenuController theMenuControllerScript;

	/// <summary>
	/// 1 to numberOfLevels in level mode, read from PlayerPrefs and capped. 3529 otherwise.
	/// setCheckPointOk raises it by one.
	/// </summary>
	private int _levelIndex;

	private GameObject _levelTile;
	/// <summary>
	/// Parallel to cubeArray: entry i is how many of cubeArray[i] this level provides. It is filled
	/// at the end of Awake.
	/// </summary>
	private int[] _levelCubes;
	
	private int _xTiles;
	private int _zTiles;
	private int _yHeight;
	/// <summary>
	/// Set per level in the switch. The non-level case assigns none of these three arrays, and
	/// levels that omit marble starts or blocs leave those fields null, so readers must handle
	/// null.
	/// </summary>
	private Vector3[] _checkPoints;
	private Vector3[] _blocs;
	private Vector3[] _marbleStarts;

	/// <summary>
	/// True only when the stored level-mode flag equals 1. It decides between the fixed levels and
	/// the free layout.
	/// </summary>
	private bool _bIsLevel;
	
	/// <summary>
	/// Holds saved progress. setCheckPointOk can push the stored value to numberOfLevels + 1.
	/// </summary>
	private string _keyCurrentLevel = "KEY_CURRENTLEVEL";
	private string _keyIsLevel = "KEY_ISLEVEL";

	/// <summary>
	/// Pairs of (cubeArray index, count) for the chosen level, both cast to int when read. It stays
	/// unassigned in the non-level case, where it isn't read.
	/// </summary>
	private Vector2[] levelInput;
	/// <summary>
	/// Only returned through maxNOCubes. Nothing in this class limits counts with it.
	/// </summary>
	private int _maxNOCubes = 60;
	
	/// <summary>
	/// Stored as a float, but the offset property truncates it, so callers see 2.
	/// </summary>
	private float _offset = 2.0f;

	public GameObject[] tileArray;
	public GameObject[] cubeArray;
	public GameObject[] moveArrows;
	public GameObject[] rotateArrows;
	public GameObject marble;
	public GameObject sweepTarget;
	
	/// <summary>
	/// Caps the level read in Awake and the progress saved in setCheckPointOk.
	/// </summary>
	private int _numberOfLevels = 20;
	private bool _vibraSetting;
	
	public virtual int numberOfLevels {
		get {
			return _numberOfLevels;
		}
	}
	
	public virtual int levelIndex {
		get {
			return _levelIndex;
		}
	}
	
	public virtual bool vibraSetting {
		get {
			return _vibraSetting;
		}
	}
	
	public virtual int maxNOCubes {
		get {
			return _maxNOCubes;
		}
	}
	
	public virtual int[] levelCubes {
		get {
			return _levelCubes;
		}
	}
	
	public virtual int xTiles {
		get {
			return _xTiles;
		}
	}

    public virtual int zTiles
    {
        get
        {
            return _zTiles;
        }
    }
	
	public virtual int yHeight {
		get {
			return _yHeight;
		}
	}
	
	public virtual Vector3[] checkPoints {
		get {
			return _checkPoints;
		}
	}
	
	public virtual Vector3[] blocs {
		get {
			return _blocs;
		}
	}

	public virtual Vector3[] marbleStarts {
		get {
			return _marbleStarts;
		}
	}
	
	public virtual bool bIsLevel {
		get {
			return _bIsLevel;
		}
	}
	
	public virtual string keyCurrentLevel {
		get {
			return _keyCurrentLevel;
		}
	}
	
	public virtual GameObject levelTile {
		get {
			return _levelTile;
		}
	}
	
	/// <summary>
	/// Casts 2.0f to int, so this returns 2.
	/// </summary>
	public virtual int offset {
		get {
			return (int)_offset;
		}
	}

	/// <summary>
	/// The steps run in a fixed order: vibration flag, cube ids, mode flag, level index, level
	/// data, then cube counts. The cube counts depend on levelInput, which the switch sets.
	/// </summary>
	public virtual void Awake(){
		int vibraSetting = 0;
		
		// A missing vibration key keeps 0, so vibration defaults to off. Any nonzero stored value
		// turns it on.
		if (PlayerPrefs.HasKey ("KEY_VIBRATION"))
			vibraSetting = PlayerPrefs.GetInt ("KEY_VIBRATION");
		
		if (vibraSetting == 0)
			_vibraSetting = false;
		else
			_vibraSetting = true;
		
		// Each cube prefab that has an ID component gets its array index as id, the same index
		// used by levelInput and levelCubes. Prefabs without ID are skipped.
		for (int i = 0; i < cubeArray.Length; i++) {
			if (cubeArray[i].GetComponent<ID>()) {
				cubeArray[i].GetComponent<ID>().id = i;
			}
		}

		// GetInt returns 0 for a missing key, so with no stored flag the free layout is used.
		if (PlayerPrefs.GetInt(_keyIsLevel) == 1)
			_bIsLevel = true;
		else
			_bIsLevel = false;

		if (_bIsLevel){
			// A stored value above numberOfLevels is capped. For example, after level 20
			// setCheckPointOk can store 21, which loads here as 20.
			if (PlayerPrefs.HasKey (_keyCurrentLevel))
				_levelIndex = Mathf.Min (PlayerPrefs.GetInt (keyCurrentLevel), _numberOfLevels);
			else {
				// With no saved progress, level 1 is both used now and written back, so the key
				// exists from then on.
				_levelIndex = 1;
				PlayerPrefs.SetInt(_keyCurrentLevel, 1);
			}
		}
		else
			_levelIndex = 3529;

		// Each level case sets the tile prefab, levelInput and the grid size. Checkpoint,
		// marble-start and bloc positions vary per case. Every level uses tileArray[2].
		switch (_levelIndex) {
			
		//Level 1
		case 1: 
			_levelTile = tileArray [2];
			
			// Example: cube 0 gets a count of 1, cube 3 gets 2, cube 6 gets 1, and every other
			// cube gets 0.
			levelInput = new Vector2[]{
				new Vector2(0,1),
				new Vector2(3,2),
				new Vector2(6,1)
			};

			_xTiles = 6;
            _zTiles = 1;
			_yHeight = 4;
			
			_checkPoints = new Vector3[]{
				new Vector3(0,3,0),
				new Vector3(6,1,0)
			};			
			
			break;

		//Level 2
		case 2:
			_levelTile = tileArray [2];
			
			levelInput = new Vector2[]{
				new Vector2(16, 1),
				new Vector2(61, 1)
			};

			_xTiles = 6;
            _zTiles = 2;
			_yHeight = 3;
			
			_checkPoints = new Vector3[]{
				new Vector3(12, 1, 2)
			};
			// Only some levels set marble starts. This one has a single start at (0, 7, 0).
			_marbleStarts = new Vector3[]{
				new Vector3(0, 7, 0)
			};
			// Five bloc positions, all at x = 8. This level and levels 9, 14, 16, 17, 18 and 20
			// are the ones that assign blocs.
			_blocs = new Vector3[]{
				new Vector3(8, 5, 0),
				new Vector3(8, 5, 2),
				new Vector3(8, 3, 2),
				new Vector3(8, 3, 0),
				new Vector3(8, 1, 0)
			};
			break;

		//Level 3
		case 3:
			_levelTile = tileArray[2];

			levelInput = new Vector2[]{
				new Vector2(0, 1),
				new Vector2(3, 1),
				new Vector2(6, 1)
			};

			_xTiles = 4;
			_zTiles = 1;
			_yHeight = 4;

			_checkPoints = new Vector3[]{
				new Vector3(2, 1, 0),
				new Vector3(2, 3, 0),
				new Vector3(0, 5, 0)
			};
			break;
	
		//Level 4
		case 4:
			_levelTile = tileArray[2];

			levelInput = new Vector2[]{
				new Vector2(24, 1),
				new Vector2(37, 1),
				new Vector2(3, 2)
			};

			_xTiles = 3;
			_zTiles = 1;
			_yHeight = 4;

			_checkPoints = new Vector3[]{
				new Vector3(4, 3, 0),
				new Vector3(0, 2, 0)
			};

			_marbleStarts = new Vector3[]{
				new Vector3(0, 7, 0)
			};
			break;
	
		//Level 5
		case 5:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(16, 1),
				new Vector2(1, 2),
				new Vector2(37, 1),
				new Vector2(11, 2)
			};
			
			_xTiles = 6;
			_zTiles = 2;
			_yHeight = 2;
			
			_checkPoints = new Vector3[]{
				new Vector3(10, 2, 0),
				new Vector3(10, 2, 2)
			};
			
			_marbleStarts = new Vector3[]{
				new Vector3(0, 11, 0)
			};
			break;

		//Level 6
		case 6:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(24, 1),
				new Vector2(59, 3),
				new Vector2(11, 5)
			};
			
			_xTiles = 4;
			_zTiles = 3;
			_yHeight = 2;
			
			_checkPoints = new Vector3[]{
				new Vector3(2, 2, 0),
				new Vector3(2, 2, 2),
				new Vector3(2, 2, 4),
				new Vector3(4, 2, 4),
				new Vector3(4, 2, 2),
				new Vector3(4, 2, 0),
				new Vector3(6, 2, 0),
			};
			
			_marbleStarts = new Vector3[]{
				new Vector3(0, 5, 2),
			};
			break;
	
		//Level 7
		case 7:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(15, 1),
				new Vector2(1, 2),
				new Vector2(47, 1),
				new Vector2(37, 1),
				new Vector2(6, 1)
			};
			
			_xTiles = 5;
			_zTiles = 1;
			_yHeight = 4;
			
			_checkPoints = new Vector3[]{
				new Vector3(6, 2, 0),
				new Vector3(4, 1, 2),
				new Vector3(2, 3, 0)
			};
			
			break;
	
		//Level 8
		case 8:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(0, 2),
				new Vector2(15, 1),
				new Vector2(22, 1),
				new Vector2(6, 1)
			};
			
			_xTiles = 3;
			_zTiles = 2;
			_yHeight = 7;
			
			_checkPoints = new Vector3[]{
				new Vector3(0, 3, 2),
				new Vector3(4, 2, 2),
				new Vector3(4, 1, 4),
				new Vector3(4, 2, 0),
			};
			break;
	
		//Level 9
		case 9:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(15, 1),
				new Vector2(61, 1)
				};
			
			_xTiles = 2;
			_zTiles = 2;
			_yHeight = 3;
			
			_checkPoints = new Vector3[]{
				new Vector3(0, 1, 0),
			};
			
			_marbleStarts = new Vector3[]{
				new Vector3(0, 7, 0),
			};
			
			_blocs = new Vector3[]{
				new Vector3(0, 3, 0),
				new Vector3(0, 3, 2),
				new Vector3(2, 1, 0),
			};
			
			break;
	
		//Level 10
		case 10:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(6, 1),
				new Vector2(12, 3),
				new Vector2(41, 1),
				new Vector2(53, 1),
				new Vector2(15, 1),
				};
			
			_xTiles = 4;
			_zTiles = 2;
			_yHeight = 5;
			
			_checkPoints = new Vector3[]{
				new Vector3(0, 3, 0),
				new Vector3(4, 1, -2),
				new Vector3(4, 2, 0),
				new Vector3(4, 1, 2),
			};
			break;

		//Level 11
		case 11:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(0, 2),
				new Vector2(51, 1),
				new Vector2(19, 1),
				new Vector2(36, 1),
				new Vector2(29, 1)
			};
			
			_xTiles = 3;
			_zTiles = 3;
			_yHeight = 3;
			
			_checkPoints = new Vector3[]{
				new Vector3(4, 1, 4),
				new Vector3(4, 2, 2),
				new Vector3(4, 2, 0)
			};
			
			_marbleStarts = new Vector3[]{
				new Vector3(4, 5, 4),
				new Vector3(0, 5, 0)
			};
			break;
	
		//Level 12
		case 12:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(16, 2),
				new Vector2(15, 1),
				new Vector2(12, 1),
				new Vector2(21, 2)
			};
			
			_xTiles = 3;
			_zTiles = 3;
			_yHeight = 4;
			
			_checkPoints = new Vector3[]{
				new Vector3(6, 1, 4),
				new Vector3(4, 4, 0),
				new Vector3(2, 4, 0),
				new Vector3(4, 3, 2),
			};
			
			_marbleStarts = new Vector3[]{
				new Vector3(0, 7, 2),
			};
			break;
	
		//Level 13
		case 13:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(0, 1),
				new Vector2(1, 1),
				new Vector2(16, 1),
				new Vector2(63, 1),
				new Vector2(12, 1),
				new Vector2(6, 1),
			};
			_xTiles = 4;
			_zTiles = 2;
			_yHeight = 4;
			
			_checkPoints = new Vector3[]{
				new Vector3(4, 2, 0),
				new Vector3(2, 0, 2),
				new Vector3(0, 3, 0),
				new Vector3(6, 2, 0),
			};
			break;

		//Level 14
		case 14:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(0, 1),
				new Vector2(47, 1),
				new Vector2(44, 1),
				new Vector2(42, 2),
				new Vector2(16, 1),
				new Vector2(6, 1)
			};
			
			_xTiles = 3;
			_zTiles = 5;
			_yHeight = 5;
			
			_checkPoints = new Vector3[]{
				new Vector3(0, -3, 4),
				new Vector3(4, 4, 6),
				new Vector3(4, 3, 6),
				new Vector3(4, 3, 8)
			};
			
			_blocs = new Vector3[]{
				new Vector3(0, 1, 6),
				new Vector3(0, 3, 6)
			};
			break;
		
		//Level 15
		case 15:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(15, 1),
				new Vector2(18, 1),
				new Vector2(43, 3),
				new Vector2(63, 2)
			};
			
			_xTiles = 2;
			_zTiles = 2;
			_yHeight = 3;
			
			_checkPoints = new Vector3[]{
				new Vector3(-2, 1, 2),
				new Vector3(2, 2, 0),
				new Vector3(2, 2, 2),
				new Vector3(0, 2, 0)
			};
			
			_marbleStarts = new Vector3[]{
				new Vector3(0, 5, 2),
			};
			break;
		
		//Level 16
		case 16:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(17, 1),
				new Vector2(61, 2)
			};
			
			_xTiles = 3;
			_zTiles = 3;
			_yHeight = 4;
			
			_checkPoints = new Vector3[]{
				new Vector3(4, 1, 0),
				new Vector3(0, 7, 2),
			};
			
			_marbleStarts = new Vector3[]{
				new Vector3(4, 9, 2),
			};
			
			_blocs = new Vector3[]{
				new Vector3(4, 5, 2),
				new Vector3(4, 3, 2),
				new Vector3(4, 1, 2),
				new Vector3(2, 3, 2),
				new Vector3(2, 5, 2),
				new Vector3(2, 7, 2),
				new Vector3(2, 9, 2),
				new Vector3(0, 5, 4),
				new Vector3(0, 3, 4),
				new Vector3(0, 1, 4)
			};
			break;

		//Level 17
		case 17:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(61, 1),
				new Vector2(30, 2),
				new Vector2(19, 1),
				new Vector2(53, 1),
				new Vector2(25, 1)
			};
			
			_xTiles = 6;
			_zTiles = 2;
			_yHeight = 3;
			
			_checkPoints = new Vector3[]{
				new Vector3(4, 3, 2),
				new Vector3(2, 1, 4),
				new Vector3(2, 1, 0), 
				new Vector3(0, 2, 0)
			};			
			
			_marbleStarts = new Vector3[]{
				new Vector3(10, 7, 0)
			};
			
			_blocs = new Vector3[]{
				new Vector3(4, 1, 0),
				new Vector3(4, 3, 0),
				new Vector3(4, 5, 0),
				new Vector3(4, 5, 2),
				new Vector3(2, 5, 2),
				new Vector3(0, 5, 2),
			};
			break;

		//Level 18
		case 18:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(6, 1),
				new Vector2(15, 1),
				new Vector2(2, 1),
				new Vector2(58, 1),
				new Vector2(13, 1),
				new Vector2(30, 1),
				new Vector2(44, 1)
			};
			
			_xTiles = 4;
			_zTiles = 4;
			_yHeight = 3;
			
			_checkPoints = new Vector3[]{
				new Vector3(2, 2, 0),
				new Vector3(4, 3, 2),
				new Vector3(0, 1, 4), 
				new Vector3(2, 2, 4)
			};			
			
			_blocs = new Vector3[]{
				new Vector3(0, 1, 2)
			};
			break;

		//Level 19
		case 19:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(36, 1),
				new Vector2(41, 1),
				new Vector2(34, 1),
				new Vector2(54, 1),
				new Vector2(17, 1),
				new Vector2(12, 1),
				new Vector2(11, 1),
				new Vector2(29, 1)
			};
			
			_xTiles = 2;
			_zTiles = 2;
			_yHeight = 3;
			
			_checkPoints = new Vector3[]{
				new Vector3(0, 5, 2),
				new Vector3(2, 4, 0),
				new Vector3(0, 2, 0), 
				new Vector3(4, 2, 0),
				new Vector3(2, 3, 2)
			};			
			
			_marbleStarts = new Vector3[]{
				new Vector3(2, 7, 2)
			};
			break;

		//Level 20
		case 20:
			_levelTile = tileArray[2];
			
			levelInput = new Vector2[]{
				new Vector2(16, 1),
				new Vector2(46, 1),
				new Vector2(64, 1),
				new Vector2(42, 2),
				new Vector2(2, 2)
			};
			
			_xTiles = 2;
			_zTiles = 3;
			_yHeight = 3;
			
			_checkPoints = new Vector3[]{
				new Vector3(2, 2, 0),
				new Vector3(2, 2, 4)
			};			
			
			_marbleStarts = new Vector3[]{
				new Vector3(2, 7, 2)
			};
			
			_blocs = new Vector3[]{
				new Vector3(0, 1, 2),
				new Vector3(2, 1, 2),
				new Vector3(2, 3, 2),
				new Vector3(2, 5, 0)
			};
			break;

		// The non-level case: tileArray[1] instead of [2] and a 10 x 10 x 15 grid. It sets no
		// levelInput, checkpoints, marble starts or blocs.
		case 3529:
			_levelTile = tileArray[1];
			_xTiles = 10;
            _zTiles = 10;
			_yHeight = 15;
			break;
		}
		
		// Sized to match cubeArray so that index i lines up with the id given to cubeArray[i].
		_levelCubes = new int[cubeArray.Length];
		
		
		// Every count is first set to 0, so cubes not listed in levelInput get none.
		if (_bIsLevel){
			for (int i = 0; i < cubeArray.Length; i++)
				_levelCubes[i] = 0;
			// Each x must be a valid index into cubeArray. If an index appears twice, the later
			// pair's count replaces the earlier one.
			for (int i = 0; i < levelInput.Length; i++)
				_levelCubes[(int)levelInput[i].x] = (int)levelInput[i].y;
		}
		else{
			// Outside level mode every cube type gets a count of 1.
			for (int i = 0; i < cubeArray.Length; i++)
				_levelCubes[i] = 1;
		}
		
		// Runs last, after the tile, grid size and cube counts are set.
		if (!_bIsLevel) 
			GetComponent<SaveManager>().loadGame ();
	}
	
	
	/// <summary>
	/// Start and Update are empty overrides.
	/// </summary>
	public virtual void Start(){

	}
	
	public virtual void Update(){
		
	}

	/// <summary>
	/// Acts only when no object tagged checkpoint is left in the scene. Otherwise it does nothing.
	/// </summary>
	public virtual void setCheckPointOk(){
		if (GameObject.FindGameObjectsWithTag ("checkpoint").Length == 0) {
			// The saved level is raised from its stored value, not from _levelIndex. A missing key
			// reads as 0 and becomes 1. It stops at numberOfLevels + 1, which means all are done.
			PlayerPrefs.SetInt (_keyCurrentLevel, Mathf.Min (1 + PlayerPrefs.GetInt (_keyCurrentLevel), _numberOfLevels + 1));
			// Only the in-memory index moves on. The switch in Awake isn't rerun here, so the
			// level fields still describe the finished level.
			_levelIndex ++;
			// Called after the new progress value has been written to PlayerPrefs.
			theMenuControllerScript.setDone(); 
		}
	}

	public virtual void Main(){

	}
}
