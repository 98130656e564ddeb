/*
 * Right-clicking on something in mask within 100 units fires a dart from this object, turned to
 * face the hit point and pushed forward with an acceleration force.
 */
using UnityEngine;

public class DartDebug : MonoBehaviour
{

	public Dart prefabDart;
	public LayerMask mask;

	
	public void Update()
	{
		if (Input.GetMouseButtonDown(1))
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

			RaycastHit hit;
		
			if (Physics.Raycast (ray, out hit, 100, mask)) {
			
				Vector3 orig = transform.position;
				

				Dart dart = (Dart) Instantiate(prefabDart, orig, Quaternion.identity);
				dart.transform.LookAt(hit.point);

				dart.rigidbody.AddRelativeForce(new Vector3(0, 0, 1500), ForceMode.Acceleration);

			}


		}
	}
}
