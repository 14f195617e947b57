/*
 * A breakable brick: InitLife sets its type and hit count, ball collisions lower the count with
 * sounds and effects, and RemoveSelf unregisters it from ContentManager, destroys it and may drop
 * an item. In penetrating mode its collider is a trigger and a passing ball removes it at once.
 * SetNewBlockY and BlockDrop lower it by one unit over several physics steps.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Collider2D))]
public class Block : MonoBehaviour
{
    public enum BlockType
    {
        Normal = 0,
        Target = 1,
        Unbreaker = 2
    }
    public BlockType _blockType;
    public Sprite[] _blockSprites;
    public Sprite _targetSprite;
    public Sprite _unbreakerSprite;
    public ParticleSystem _effectPrefab;

    public int _life = 1;
    private Collider2D _collider2D;
    private Rigidbody2D _rigidbody2D;
    private SpriteRenderer _spriteRenderer;
    private Vector2 _TargetPos;
    public bool _dropBlock;
    private bool _isRemoved;

    private void Awake()
    {
        _collider2D = GetComponent<Collider2D>();
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void InitLife(int life, BlockType blockType = BlockType.Normal)
    {
        _life = life;
        this._blockType = blockType;
        if (this._blockType == BlockType.Target)
        {
            // A Target block always breaks on its first ball hit, whatever life was passed in.
            _life = 1;
        }
        SetImage();
    }

    /// <summary>
    /// <para>Normal Block: 根據_life決定</para>
    /// <para>Target Block: 在Editor時就選定不變</para>
    /// <para>Unbreaker Block: 只有一種圖像</para>
    /// </summary>
    private void SetImage()
    {
        switch (_blockType)
        {
            case BlockType.Normal:
                int index = this._life;
                // Sprites are indexed by life minus one, e.g. life 3 shows _blockSprites[2]; a
                // life of 0 or above the array length leaves the current sprite unchanged.
                if (index <= _blockSprites.Length && index > 0)
                {
                    _spriteRenderer.sprite = _blockSprites[index - 1];
                }
                break;
            case BlockType.Target:
                _spriteRenderer.sprite = _targetSprite;
                break;
            case BlockType.Unbreaker:
                _spriteRenderer.sprite = _unbreakerSprite;
                break;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // 依碰撞對象決定播不播音效
        if(_blockType == BlockType.Unbreaker){
            // Unbreaker blocks only play their sound and never lose life from collisions.
            SaveManager.Instance._soundManager.PlayGameSE(SoundManager.GameSEType.UnbreakBlock);
            return;
        }
        if(_blockType == BlockType.Target){
            // This sound plays on any collision of a Target block, whether or not the other object
            // is a ball.
            SaveManager.Instance._soundManager.PlayGameSE(SoundManager.GameSEType.TargetBlock);
        }
        if (collision.gameObject.tag == "Ball")
        {
            TapticManager.instance.LaunchTaptic(TapticManager.TapticObjectType.Brick);
            ParticleSystem effect = Instantiate(_effectPrefab, transform.position, Quaternion.identity);
            Destroy(effect.gameObject, effect.main.duration);
            _life--;
            // At life 0 the sprite range check fails, so the block keeps its last sprite until it
            // is destroyed.
            SetImage();
            if (_life <= 0)
            {
                
                SaveManager.Instance._soundManager.PlayGameSE(SoundManager.GameSEType.BlockBreak);
                RemoveSelf();
            }
            else
            {
                SaveManager.Instance._soundManager.PlayGameSE(SoundManager.GameSEType.Block);
            }
        }

    }

    /// <summary>
    /// 玩家道具激發附魔後穿透方塊時，播放音效
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Ball")
        {
            TapticManager.instance.LaunchTaptic(TapticManager.TapticObjectType.Brick);
            // This path ignores _life and block type, so any block a ball touches in penetrating
            // mode is removed.
            SaveManager.Instance._soundManager.PlayGameSE(SoundManager.GameSEType.Penetrating);
            RemoveSelf();
        }
    }

    private void RemoveSelf()
    {
        // Several balls may touch the block before Destroy takes effect; it is removed once.
        if (_isRemoved)
            return;
        _isRemoved = true;
        // RemoveBlock may end the stage here when this was the last Target block.
        GameManager.instance._contentManager.RemoveBlock(_collider2D);
        // Destroy takes effect at the end of the frame, so transform.position is still valid for
        // the item spawn below.
        Destroy(gameObject);
        GameManager.instance.CheckShowWarning();
        // Calculate Rate;
        float rate1 = DefineGame.dropItemRateExpand;
        float rate2 = rate1 + DefineGame.dropItemRatePenetrating;
        float rate3 = rate2 + DefineGame.dropItemRateSplit;
        // Thresholds are cumulative and tested widest first, so the narrowest match wins: with
        // rates 0.1, 0.05 and 0.05 the limits are 0.1, 0.15 and 0.2, a roll of 0.12 gives type 1,
        // and a roll above 0.2 leaves -1 and drops nothing.
        float rate = UnityEngine.Random.Range(0f, 1f);
        int itemType = -1;
        if (rate <= rate3)
        {
            itemType = 2;
        }
        if (rate <= rate2)
        {
            itemType = 1;
        }
        if (rate <= rate1)
        {
            itemType = 0;
        }
        if (itemType >= 0 && itemType < (int)GameItem.ItemType.Max)
        {
            GameManager.instance._contentManager.CreateGameItem(transform.position, (GameItem.ItemType)itemType);
        }
    }

    /// <summary>
    /// 選擇物件是否穿透，讓觸發事件生效
    /// </summary>
    public void TogglePenetrating(bool isActive)
    {
        // OnTriggerEnter2D runs instead of OnCollisionEnter2D only while the collider is a
        // trigger.
        _collider2D.isTrigger = isActive;
    }


    public void SetNewBlockY()
    {
        _TargetPos = _rigidbody2D.position;
        _TargetPos.y -= 1;
        _dropBlock = true;
    }

    /// <summary>
    /// 方塊掉落時運行
    /// </summary>
    public void BlockDrop()
    {
        if (!_dropBlock)
        {
            return;
        }
        Vector2 pos = _rigidbody2D.position;
        // Each physics step lowers it by DefineGame.blockDropTime times the step length; the last
        // step is clamped so it lands exactly on the target.
        pos.y -= DefineGame.blockDropTime * Time.fixedDeltaTime;
        if (pos.y <= _TargetPos.y)
        {
            pos.y = _TargetPos.y;
            FinishDropBlock();
        }
        _rigidbody2D.MovePosition(pos);
    }

    /// <summary>
    /// 方塊掉落時完畢執行
    /// </summary>
    public void FinishDropBlock()
    {
        Debug.Log("Stop drop");
        _dropBlock = false;
    }


}
