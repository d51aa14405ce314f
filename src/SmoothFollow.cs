using UnityEngine;

// The camera: it follows its target each frame, at the offset of the view chosen by name.
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public bool isFirstPerson;
	public string[] views;
	public Vector3[] offsets;
	public string firstPersonView;
	public string currentView;
	public float damping = 5f;

	public void ChangeCameraByName(string cameraName)
	{
		currentView = cameraName;
		isFirstPerson = cameraName == firstPersonView;
	}
	public void UpdateCamera(bool immediate)
	{
		Vector3 goal = target.position + offsets[System.Array.IndexOf(views, currentView)];
		transform.position = immediate ? goal : transform.position + (goal - transform.position) * System.Math.Min(1f, damping * Time.deltaTime);
	}
	void Update()
	{
		UpdateCamera(false);
	}
}
