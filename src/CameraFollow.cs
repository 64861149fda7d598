using UnityEngine;

public class CameraFollow : MonoBehaviour 
{
	private float screenWidthInPoints;
    private float screenHeightInPoints;

	// public to let the editor define the target for the camera
	public GameObject targetObject;

	// Initial calculated distance between camera and target
    float distanceToTarget;
	
	public GameObject leftScreenEdge;
	public GameObject rightScreenEdge;
    
    void Start () 
	{	
		// Full visible height and width in world units; for example, orthographicSize 9.6 and
		// aspect 0.5625 give 19.2 by 10.8.
		screenHeightInPoints = 2.0f * Camera.main.orthographicSize;
		screenWidthInPoints = screenHeightInPoints * Camera.main.aspect;
        
		//set screen edge
		leftScreenEdge.transform.localPosition = new Vector2(-screenWidthInPoints/2f - 0.5f,0);
		// Each edge sits 0.5 units outside the view, so the example above puts the edges at x =
		// -5.9 and 5.9.
		rightScreenEdge.transform.localPosition = new Vector2(screenWidthInPoints/2f + 0.5f,0);
		
		// get the initial distance to the target
		distanceToTarget = transform.position.y - targetObject.transform.position.y;
	}

    /// <summary>
    /// LateUpdate runs after the target has moved this frame. Only y follows the target, keeping
    /// the offset taken in Start, while x and z stay fixed.
    /// </summary>
    void LateUpdate () 
	{
		// get the current target position
        float yPosition = targetObject.transform.position.y;

		// get the new camera position
        Vector3 newCameraPosition = transform.position;

		// apply the distance to the target to the vertical
        newCameraPosition.y = yPosition + distanceToTarget;

		// apply the new position to the camera
        transform.position = newCameraPosition;
    }
}
