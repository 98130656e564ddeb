/*
 * Fires darts at the minotaur at random intervals, counting each shot. The object destroys itself
 * when a "minotaur" message reports death or calming.
 */
using UnityEngine;


[AddComponentMenu("Gameplay/Security Shooter")]
public class SecurityShooter : MonoBehaviour
{

	public Dart prefabDart;
	
	//controlling firing rate
	public float timeFireLow = 0.2f;
	public float timeFireHigh = 1.0f;
	public float fireSpeed = 1500f;
	
	/// <summary>
	/// The first shot comes after one second. Later intervals are drawn between timeFireLow and
	/// timeFireHigh.
	/// </summary>
	private float nextFire = 1.0f;
	private float time = 0.0f;
	
	//listen for minotaur events
	public void Start()
	{
		Messenger.instance.Listen("minotaur",this);
	}
	
	//fire darts
	public void Update()
	{
		time += Time.deltaTime;
		
		if (time > nextFire)
		{
			Fire();
			nextFire = Random.Range(timeFireLow,timeFireHigh);
			time = 0;
		}
	}
	
	public void Fire()
	{
		var dart = (Dart)Instantiate(prefabDart,transform.position,Quaternion.identity);
		// The random unit-sphere offset scatters shots within one unit of the pin.
		dart.transform.LookAt(Minotaur.instance.pin.transform.position + Random.insideUnitSphere);
		// The force is relative, so it pushes along the dart's local forward axis set by LookAt.
		dart.rigidbody.AddRelativeForce(new Vector3(0,0,fireSpeed),ForceMode.Acceleration);
		GameSounds.instance.DartFired(dart);
		RecordKeeper.instance.AddTo("Arrows Fired");
	}
	
	public void Leave()
	{
		Destroy(gameObject);
	}
	
	public void _MinotaurDied(MessageMinotaurDied msg)
	{
		Leave();
	}
	
	public void _MinotaurBecameCalm(MessageMinotaurBecameCalm msg)
	{
		Leave();
	}
	
	public void Main(){}
}
