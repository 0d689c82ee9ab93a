using UnityEngine;

public class TileGenerator : MonoBehaviour
{
    public LevelManager levelM;
    Quaternion rotation = Quaternion.identity;

    void Start()
    {

        // Tile counts along x and z. A zero count produces no tiles.
        int kacadet = levelM.xTiles;
        int kacderin = levelM.zTiles;
        int offset = levelM.offset;
        GameObject tileobj = levelM.levelTile;
        
        for (int xset = 0; xset < kacadet; xset++)
        {

            for (int yset = 0; yset < kacderin; yset++)
            {
                
                // Tiles sit on a grid at y 0, offset units apart. Each copy is put on layer 8,
                // takes the template's name and is activated.
                GameObject create = (GameObject)Instantiate(tileobj, new Vector3(xset * offset, 0, yset * offset), rotation);
                create.gameObject.layer = 8;
                create.name = tileobj.name;
                create.gameObject.SetActive(true);   
            }
            
        }


    }

    void Update()
    {
          
    }
}
