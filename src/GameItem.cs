/*
 * A falling pickup: Init picks its sprite and gives a downward push, touching the object tagged
 * Bar applies its effect through GameManager.TakeItem, and leaving the Bottom trigger discards it.
 * Either way RemoveSelf unregisters it from ContentManager before destroying it.
 */
using UnityEngine;
[RequireComponent(typeof(Collider2D), typeof(SpriteRenderer), typeof(Rigidbody2D))]
public class GameItem : MonoBehaviour
{
    public enum ItemType
    {
        Expand = 0,//擴大球拍（棒子長寬度）
        Penetrating = 1,//附魔穿透（無法擊中方塊）
        Split = 2,//球體分裂（持有球體的數量增加）
        /// <summary>
        /// A count of the real types rather than an item; Block uses it as the upper bound when
        /// choosing a drop.
        /// </summary>
        Max = 3
    }

    /// <summary>
    /// Indexed by ItemType, so it needs one sprite for each of the three types.
    /// </summary>
    public Sprite[] _sptrites;
    /// <summary>
    /// <para>此道具類型</para>
    /// <para>0. 擴大球拍（棒子長寬度）</para>
    /// <para>1. 附魔穿透（無法擊中方塊）</para>
    /// <para>2. 球體分裂（持有球體的數量增加）</para>
    /// </summary>
    /// <returns>此道具類型.</returns>
    private ItemType _itemType;
    /// <summary>
    /// <para>方塊類道具自身參考</para>
    /// <para>0. 擴大球拍（棒子長寬度）</para>
    /// <para>1. 附魔穿透（無法擊中方塊）</para>
    /// <para>2. 球體分裂（持有球體的數量增加）</para>
    /// </summary>
    /// <returns>方塊類道具自身參考</returns>
    private SpriteRenderer _sprite;
    UnityEngine.Events.UnityAction _update;
    Rigidbody2D _rigidbody2D;

    private void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    public void Pause()
    {
        _rigidbody2D.Sleep();
    }
    public void Resume()
    {
        _rigidbody2D.WakeUp();
        // Adds the same one-off downward force as Init after waking the body.
        _rigidbody2D.AddForce(-Vector2.up * DefineGame.itemDropSpeed);
    }

    /// <summary>
    /// 初始化方塊類道具
    /// </summary>
    /// <param name="itemType">此道具類型
    /// <para>0. 擴大球拍（棒子長寬度）</para>
    /// <para>1. 附魔穿透（無法擊中方塊）</para>
    /// <para>2. 球體分裂（持有球體的數量增加）</para>
    /// </param>
    public void Init(ItemType itemType)
    {
        _itemType = itemType;
        _sprite.sprite = _sptrites[(int)_itemType];
        _rigidbody2D.AddForce(-Vector2.up * DefineGame.itemDropSpeed);
    }
    /// <summary>
    /// 判斷道具撞到物件的類別
    /// </summary>
    /// <param name="collision">碰撞器轉移過來包含實體物件標籤的參數 (<see cref="Collider2D"/>）</param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Bar")
        {
            GameManager.instance.TakeItem(_itemType);
            RemoveSelf();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Bottom")
        {
            // Removal happens on exit, after the item has passed through the Bottom trigger.
            RemoveSelf();
        }
    }

    private void RemoveSelf()
    {
        GameManager.instance._contentManager.RemoveGameItem(this);
        Destroy(gameObject);
    }


}
