using UnityEngine;

/// <summary>
/// Walks a character along x to a goal and turns it (by the sign of its x scale) to face where it
/// walks or looks.
/// </summary>
public class FishingCharacterController2D : MonoBehaviour
{
    public float speed = 1f;
    /// <summary>
    /// x is the walking speed this frame (negative to the left), 0 when standing.
    /// </summary>
    public Vector3 moveDirection;

    private float goalX;
    private bool walking;

    public void GoTo(Vector3 position)
    {
        goalX = position.x;
        walking = true;
    }

    public void LookAt(Transform target)
    {
        if (target != null)
        {
            Face(target.position.x - transform.position.x);
        }
    }

    private void Face(float directionX)
    {
        if (directionX != 0f)
        {
            var scale = transform.localScale;
            scale.x = Mathf.Abs(scale.x) * (directionX > 0f ? 1f : -1f);
            transform.localScale = scale;
        }
    }

    private void Update()
    {
        moveDirection = Vector3.zero;
        if (!walking)
        {
            return;
        }
        var pos = transform.position;
        var directionX = goalX > pos.x ? 1f : -1f;
        Face(directionX);
        pos.x = Mathf.MoveTowards(pos.x, goalX, speed * Time.deltaTime);
        transform.position = pos;
        moveDirection = Vector3.right * directionX * speed;
        walking = pos.x != goalX;
    }
}
