using UnityEngine;

/// <summary>
/// Moves this sprite to the mouse position every frame after other updates.
/// </summary>
public class Boundary : MonoBehaviour
{
    private Vector2 screenBounds;
    private float objectWidth;
    private float objectHeight;

    // Start is called before the first frame update
    void Start()
    {
        // Get the screen boundaries in world space
        screenBounds = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, Camera.main.transform.position.z));

        // Get the object's width and height
        objectWidth = transform.GetComponent<SpriteRenderer>().bounds.size.x / 2;  // Half width
        objectHeight = transform.GetComponent<SpriteRenderer>().bounds.size.y / 2; // Half height
    }

    void LateUpdate()
    {
        // Continuously set the object's position to the mouse position
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        
        // Restrict the object's movement based on the screen bounds
        Vector3 viewPos = transform.position;
        // These clamped values are never written back; only mousePosition is assigned to the
        // transform.
        viewPos.x = Mathf.Clamp(viewPos.x, screenBounds.x , screenBounds.x * -1 - objectWidth);
        viewPos.y = Mathf.Clamp(viewPos.y, screenBounds.y , screenBounds.y * -1 - objectHeight);

        transform.position = mousePosition;
    }

}
