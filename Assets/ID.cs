using UnityEngine;

/// <summary>
/// Per-piece data. isTouchable is set false for generated marble starts and blocs.
/// </summary>
public class ID: MonoBehaviour
{
		public float scale;
		public int id=0;
		public int type=0;
		public int top=0;
		public int middle=0;
		public int bottom=0;
		public int spezial=0;
		public bool isTouchable=true;				// variabel muss auf TRUE sein wenn man cubes wählen will und FALSE wenn cursor oder startcube			
	
		// Use this for initialization
	    void Start()
	    {
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}
}
