/*
 * Builds level objects at start from three position arrays read from the LevelManager on the same
 * GameObject, skipping any array that is null. Each checkpoint gets a prefab instance tagged
 * "checkpoint" and linked to that LevelManager. Each marble start and each bloc gets a prefab
 * instance marked not touchable, tagged "cube" and put on the "mainCam" layer. Marble starts also
 * get an orange material and a MarbleStart component.
 */
using UnityEngine;

public class CheckPointGenerator : MonoBehaviour
{
	public MenuController theMenuControllerScript;
	public Material matOrangeMarbleStart;
	private Vector3[] checkPointPos;
	public GameObject checkPointPre;
	private GameObject[] _checkPointsObj;
	public GameObject marbleStartPre;
	private Vector3[] marbleStartPos;
	public GameObject blocPre;
	private Vector3[] blocStartPos;
	
	void Start ()
	{
		// Wenn Levelmanager Checkpunkte enthält
		if ((GetComponent (typeof(LevelManager)) as LevelManager).checkPoints != null) {
			
			// an zu generierenden checkpoint pos zuweisen
			checkPointPos = (GetComponent (typeof(LevelManager)) as LevelManager).checkPoints;
			// Holds the spawned checkpoints in the same order as their positions. checkPointsObj
			// returns this array, which stays null until Start has run or when the level has no
			// checkpoints.
			_checkPointsObj = new GameObject[checkPointPos.Length];
			// für alle checkpunkte den checkpunkt generieren
			for (int i=0; i<checkPointPos.Length; i++) {
				// checkpunkt instanzieren
				GameObject checkPoint = Instantiate(checkPointPre,checkPointPos[i],Quaternion.identity) as GameObject;
				// giib levelmanager an instanz
				(checkPoint.GetComponent (typeof(CheckPoint)) as CheckPoint).theLevelManagerScript=GetComponent (typeof(LevelManager)) as LevelManager;
				checkPoint.tag="checkpoint";
				_checkPointsObj[i]=checkPoint;
			}
			// END FOR
			
		}
		// ENDIF
		
		// #################MARBLESTARTPATH####################
		// wenn levelmanager marblestarts enthält
		if ((GetComponent (typeof(LevelManager)) as LevelManager).marbleStarts != null) {

			// an zu generierende marbleStartPos zuweisen
			marbleStartPos = (GetComponent (typeof(LevelManager)) as LevelManager).marbleStarts;
			for (int j=0; j<marbleStartPos.Length; j++) {
				// marblestarts instanzieren
				GameObject marbleStart = Instantiate(marbleStartPre,marbleStartPos[j],Quaternion.identity) as GameObject;
				(marbleStart.GetComponent (typeof(ID)) as ID).isTouchable = false;
				// Instantiate appends "(Clone)" to the name; resetting it restores the prefab's
				// name.
				marbleStart.name=marbleStartPre.name;
				marbleStart.tag="cube";
				(marbleStart.GetComponentInChildren (typeof(Renderer)) as Renderer).material = matOrangeMarbleStart;
				// Applied recursively so that children also get the layer and the "cube" tag.
				theMenuControllerScript.changeLayersRecursively(marbleStart.transform,"mainCam");
				theMenuControllerScript.changeTagsRecursively(marbleStart.transform,"cube");
				marbleStart.AddComponent (typeof(MarbleStart));
			}
		}
		
		// wenn levelmanager blocs enthält
		if ((GetComponent (typeof(LevelManager)) as LevelManager).blocs != null) {

			// an zu generierende blocs zuweisen
			blocStartPos = (GetComponent (typeof(LevelManager)) as LevelManager).blocs;
			for (int i=0; i<blocStartPos.Length; i++) {
				// bloc instanzieren
				GameObject bloc = Instantiate(blocPre,blocStartPos[i],Quaternion.identity) as GameObject;
				(bloc.GetComponent (typeof(ID)) as ID).isTouchable = false;
				bloc.name=blocPre.name;
				bloc.tag="cube";
				theMenuControllerScript.changeLayersRecursively(bloc.transform,"mainCam");
				theMenuControllerScript.changeTagsRecursively(bloc.transform,"cube");
			}
		}
		
	}
	
	void Update ()
	{
	}
	
	// ###########PROPERTIES##################
	public GameObject[] checkPointsObj
	{
		get { return _checkPointsObj; }
	}
}
