/*
 * Tracks the live balls, blocks and falling items and is the one place other scripts add, remove,
 * query or switch them. Balls are stepped from this object's FixedUpdate through
 * CustomFixedUpdate; block queries feed GameManager's game-over, warning and clear checks; the
 * block container's rigidbody is lowered one row at a time by BlockDrop. The lists are created in
 * Init, so every other member relies on Init having run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ContentManager : MonoBehaviour
{
    public Transform _balls;
    public Transform _blockContents;
    public GameItem _gameItemPerfab;
    public bool _dropBlock;
    Rigidbody2D _blockContentRig;
    List<BallController> _ballControllers;
    List<Block> _blocks;
    List<GameItem> _gameItems;

    public void Init()
    {
        _ballControllers = new List<BallController>();
        _blocks = new List<Block>();
        _gameItems = new List<GameItem>();
        _blockContentRig = _blockContents.GetComponent<Rigidbody2D>();
        // Blocks already placed under the container are registered here; later ones come in
        // through AddBlock.
        _blocks.AddRange(_blockContents.GetComponentsInChildren<Block>());
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < _ballControllers.Count; i++)
        {
            _ballControllers[i].CustomFixedUpdate();
        }
    }
    /// <summary>
    /// 判斷球體是否耗盡
    /// </summary>
    /// <returns>球體是否已耗盡</returns>
    public bool IsBallEmpty()
    {
        return _ballControllers.Count == 0;
    }
    /// <summary>
    /// 判斷是否有方塊的位置低於超標（Limit）的設定值
    /// </summary>
    /// <returns>是否有方塊的位置低於超標（Limit）的設定值？</returns>
    public bool IsBlockUnderLimit(float limit)
    {
        foreach (Block block in _blocks)
        {
            // World y is used, so a block lowered with its container is measured at its dropped
            // height; an empty list gives false.
            if (block.transform.position.y <= limit)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 判斷目標方塊是否都被摧毀（完成關卡需求），檢查只在摧毀目標方塊時做一次
    /// </summary>
    public bool IsTargetBlockClear()
    {
        // Also true when the stage has no Target blocks at all.
        return !(from x in _blocks
                 where x._blockType == Block.BlockType.Target
                 select x).Any();
    }

    /// <summary>
    /// 方塊綁父類後加入記錄器
    /// </summary>
    public void AddBlock(Block block)
    {
        _blocks.Add(block);
        block.transform.SetParent(_blockContents);
    }

    /// <summary>
    /// 生成方塊類道具
    /// </summary>
    /// <param name="pos">生成位置</param>
    /// <param name="itemType">道具類型</param>
    public void CreateGameItem(Vector2 pos, GameItem.ItemType itemType)
    {
        GameItem item = Instantiate(_gameItemPerfab, pos, Quaternion.identity);
        item.Init(itemType);
        AddGameItem(item);
    }

    /// <summary>
    /// 方塊類道具加入記錄器
    /// </summary>
    /// <param name="gameItem">道具藍本</param>
    private void AddGameItem(GameItem gameItem)
    {
        _gameItems.Add(gameItem);
    }

    /// <summary>
    /// 球體綁父類後加入記錄器
    /// </summary>
    public void AddBall(BallController ballController)
    {
        _ballControllers.Add(ballController);
        ballController.transform.SetParent(_balls);
    }

    public void AddBalls(List<BallController> ballControllers)
    {
        _ballControllers.AddRange(ballControllers);
        foreach (BallController ball in ballControllers)
        {
            ball.transform.SetParent(_balls);
        }
    }
    /// <summary>
    /// 球體分裂
    /// </summary>
    public void BallSplit()
    {
        // Iterating a copy keeps CopyBall's additions from changing the list being enumerated and
        // keeps the new copies from being split in the same call.
        List<BallController> ballControllers = _ballControllers.ToList();
        foreach (BallController ball in ballControllers)
        {
            CopyBall(ball);
        }
    }
    /// <summary>
    /// 製造分裂球體的時候會同時發出兩個
    /// </summary>
    private void CopyBall(BallController ball)
    {
        float baseAngle = ball.GetCurrentVelocityAngle();
        float splitAngle = DefineGame.ballSplitAngle;
        // Each ball gets two copies at its current angle plus and minus the split angle, e.g. 60°
        // with 15° gives 75° and 45°; the original keeps its own course.
        CopyBallSingle(ball, baseAngle + splitAngle);
        CopyBallSingle(ball, baseAngle - splitAngle);
    }
    /// <summary>
    /// 製造分裂球體的時候會同時發出兩個
    /// </summary>
    private void CopyBallSingle(BallController ball, float angle)
    {
        // The limit is checked per copy, so with a limit of 10 and 4 balls the first three balls
        // get two copies each and the fourth gets none.
        if (_ballControllers.Count >= DefineGame.ballCountLimit)
        {
            return;
        }
        BallController item = Instantiate(ball, ball.transform.position, Quaternion.identity);
        // The direction is the unit x axis rotated by angle about z, scaled to the shot force.
        item.Shoot(Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.right * DefineGame.shootForce);
        AddBall(item);
    }

    /// <summary>
    /// 掉到下緣，自毀
    /// </summary>
    /// <param name="ballController">球體控制器（球體）</param>
    public void RemoveBall(Collider2D ballController)
    {
        // A ball not in the list is ignored, since List.Remove just returns false.
        _ballControllers.Remove(ballController.GetComponent<BallController>());
    }

    /// <summary>
    /// 球體全滅
    /// </summary>
    public void RemoveBallAll()
    {
        foreach (BallController ball in _ballControllers)
        {
            Destroy(ball.gameObject);
        }
        // Destroy is deferred, so the list is cleared right away to make IsBallEmpty true at once.
        _ballControllers.Clear();
    }
    /// <summary>
    /// 方塊被擊中
    /// </summary>
    /// <param name="block">方塊碰撞器</param>
    public void RemoveBlock(Collider2D block)
    {
        Block temp = block.GetComponent<Block>();
        // The block leaves the list before the clear check, so IsTargetBlockClear no longer counts
        // it.
        _blocks.Remove(temp);
        if (temp._blockType == Block.BlockType.Target)
        {
            GameManager.instance.CheckGameClear();
        }
    }

    /// <summary>
    /// 道具使用或過器
    /// </summary>
    public void RemoveGameItem(GameItem gameItem)
    {
        _gameItems.Remove(gameItem);
    }

    /// <summary>
    /// 穿透模式開關
    /// </summary>
    public void TogglePenetrating(bool isActive)
    {
        // Only blocks and balls in the lists at the time of the call are switched.
        foreach (Block block in _blocks)
        {
            block.TogglePenetrating(isActive);
        }
        foreach (BallController ball in _ballControllers)
        {
            ball.TogglePenetrating(isActive);
        }
    }



    public float GetNewBlockY()
    {
        Vector2 newBlockY = _blockContents.position;
        // Each drop lowers the container by one unit, e.g. from y 0 to -1.
        newBlockY.y -= 1;
        return newBlockY.y;
    }

    /// <summary>
    /// 方塊掉落時運行
    /// </summary>
    public void BlockDrop(float newY)
    {
        Vector2 pos = _blockContentRig.position;
        // Speed is DefineGame.blockDropTime world units per second of physics time; the final step
        // is clamped to newY and ends the drop.
        pos.y -= DefineGame.blockDropTime * Time.fixedDeltaTime;
        if (pos.y <= newY)
        {
            pos.y = newY;
            FinishDropBlock();
        }
        _blockContentRig.MovePosition(pos);
    }

    public void SetBlockTargetPos()
    {
        foreach (Block block in _blocks)
        {
            // Per-block form of the drop: each block records its own target one unit lower and
            // BlockDropAll steps them.
            block.SetNewBlockY();
        }
    }
    public void BlockDropAll()
    {
        foreach (Block block in _blocks)
        {
            block.BlockDrop();
        }
    }

    /// <summary>
    /// 方塊掉落時完畢執行
    /// </summary>
    public void FinishDropBlock()
    {
        _dropBlock = false;
    }


    public void Pause()
    {
        // Blocks are not paused; only balls and items are.
        foreach (BallController ball in _ballControllers)
        {
            ball.Pause();
        }
        foreach (GameItem gameItem in _gameItems)
        {
            gameItem.Pause();
        }
    }
    public void Resume()
    {
        foreach (BallController ball in _ballControllers)
        {
            ball.Resume();
        }
        foreach (GameItem gameItem in _gameItems)
        {
            gameItem.Resume();
        }
    }

}
