/*
 * Builds a stage's blocks from a resource file. Awake loads the Block template. CreateStageMap
 * reads a MapObject, keeps its four item drop rates for GetItemDropRate, and walks its row-major
 * grid, cloning a block for each non-empty cell under m_CubeParent.
 */
using UnityEngine;

public class MapCreater : MonoBehaviour {
    public Vector2 m_StartCreatePos;
    public Transform m_CubeParent;
    private float mapObjHeight = 1.0f;
    private float mapObjWidth = 1.0f;

    private Block m_CubeBlock;
    private MapObject m_MapObject;
    private ItemDropRateObject itemDropRateObject;

    public void Awake() {
        GameObject cubeObj = Resources.Load("MapObject/Block") as GameObject;
        m_CubeBlock = cubeObj.GetComponent<Block>();
    }

    /// <summary>
    /// 현재 스테이지 맵오브젝트를 읽고 생성하는 역활을 합니다.
    /// </summary>
    public void CreateStageMap(string stageName) {
        string fileFullName = string.Format("Stages/{0}", stageName);
        if(!FileLoad.CheckFileExist(fileFullName)) {
            Debug.LogError("Stage file is not exists!: " + fileFullName);
            return;
        }

        m_MapObject = FileLoad.LoadFile<MapObject>(fileFullName);

        // Reached only after a successful load, so a missing file leaves the previous stage's
        // rates in place.
        itemDropRateObject = default(ItemDropRateObject);
        itemDropRateObject.expandRate = m_MapObject.expandRate;
        itemDropRateObject.penetratingRate = m_MapObject.penetratingRate;
        itemDropRateObject.splitRate = m_MapObject.splitRate;
        itemDropRateObject.laserRate = m_MapObject.laserRate;
        // Raises the start so row 0 is the top: with start y 0 and height 4, rows sit at y 4, 3,
        // 2, 1. The field itself changes, so a later call starts higher.
        m_StartCreatePos.y += m_MapObject.height * mapObjHeight;
        
        Vector2 pos;
        for(int h = 0; h < m_MapObject.height; h ++) {
            for(int w = 0; w < m_MapObject.width; w ++) {
                // With width 5, cell w 3 in row h 2 reads data[13]; data needs width × height
                // entries.
                int index = w + m_MapObject.width * h;
                pos.x = m_StartCreatePos.x + mapObjWidth * w;
                pos.y = m_StartCreatePos.y - mapObjHeight * h;
                SetMapObject(m_MapObject.data[index], pos);
            }
        }
    }

    public ItemDropRateObject GetItemDropRate() {
        return itemDropRateObject;
    }

    private void SetMapObject(MapObjectType MapTyoe, Vector2 ObjPos) {
        switch(MapTyoe) {
            case MapObjectType.None:
                return;
            case MapObjectType.BlackBlock:
                // The type is set on the shared template before cloning, and InitLife also
                // receives it along with the cell type's integer value.
                m_CubeBlock._blockType = Block.BlockType.Unbreaker;
                break;
            case MapObjectType.Star:
                m_CubeBlock._blockType = Block.BlockType.Target;
                break;
            default:
                m_CubeBlock._blockType = Block.BlockType.Normal;
                break;
        }
        var go = Instantiate(m_CubeBlock.gameObject , ObjPos, Quaternion.identity, m_CubeParent);
        var blockTmp = go.GetComponent<Block>();
        blockTmp.InitLife((int)MapTyoe, m_CubeBlock._blockType);
        GameManager.instance._contentManager.AddBlock(blockTmp);
    }
}
