/*
 * Builds an xTiles by zTiles grid of clones of the level tile, each offset units apart on the
 * ground plane, all on layer 8 and named after the template, and activates them so the template
 * itself may stay inactive.
 */
using UnityEngine;

public class TileGenerator : MonoBehaviour
{
    public LevelManager levelM;
    Quaternion rotation = Quaternion.identity;

    void Start()
    {

        int xTiles = levelM.xTiles;
        int zTiles = levelM.zTiles;
        int offset = levelM.offset;
        GameObject tileobj = levelM.levelTile;
        
        for (int xset = 0; xset < xTiles; xset++)
        {

            for (int zset = 0; zset < zTiles; zset++)
            {
                
                GameObject tile = (GameObject)Instantiate(tileobj, new Vector3(xset * offset, 0, zset * offset), rotation);
                tile.layer = 8;
                tile.name = tileobj.name;
                tile.SetActive(true);   
            }
            
        }


    }

    void Update()
    {
          
    }
}
