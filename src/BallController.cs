using UnityEngine;

/// <summary>
/// The ball: tagged "Ball", moved only through its Rigidbody2D.
/// </summary>
[RequireComponent(typeof(Rigidbody2D), typeof(Collider2D), typeof(SpriteRenderer))]
public class BallController : MonoBehaviour
{
    public Sprite _normalSprite;
    public Sprite _penetratingSprite;
    private Rigidbody2D _rigidbody2D;
    private SpriteRenderer _spriteRenderer;
    private Vector2 _pauseVelocity;

    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Shoot(Vector2 velocity)
    {
        _rigidbody2D.velocity = velocity;
    }

    /// <summary>
    /// Before launch the ball rides on the bar: only x follows, the height stays.
    /// </summary>
    public void MoveBall(float x)
    {
        Vector2 pos = _rigidbody2D.position;
        pos.x = x;
        _rigidbody2D.MovePosition(pos);
    }

    /// <summary>
    /// Heading in degrees from +x, between -180 and 180.
    /// </summary>
    public float GetCurrentVelocityAngle()
    {
        Vector2 velocity = _rigidbody2D.velocity;
        return Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Bounces keep the direction but may change the speed, so the speed is set back to
    /// shootForce; a ball at rest stays at rest.
    /// </summary>
    public void CustomFixedUpdate()
    {
        _rigidbody2D.velocity = _rigidbody2D.velocity.normalized * DefineGame.shootForce;
    }

    /// <summary>
    /// Only the look changes: the collider stays solid, so the ball still bounces off walls and
    /// bar, while the blocks turn into triggers.
    /// </summary>
    public void TogglePenetrating(bool isActive)
    {
        _spriteRenderer.sprite = isActive ? _penetratingSprite : _normalSprite;
    }

    public void Pause()
    {
        _pauseVelocity = _rigidbody2D.velocity;
        _rigidbody2D.Sleep();
    }

    public void Resume()
    {
        _rigidbody2D.WakeUp();
        _rigidbody2D.velocity = _pauseVelocity;
    }
}
