/*
 * Runs one small timed cannon per projectile stream. Each cannon raises an event on its own timer,
 * passing a sine value that sways its shots sideways. Awake builds Count cannons and gives each a
 * handler that spawns a pooled projectile relative to the anchors' current positions and copies
 * Damage onto it. Update ticks every cannon once per frame. Each cannon's starting phase decides
 * whether streams move together or mirror each other.
 */
using UnityEngine;

public class VulcanCannonWeaponControl : BaseWeaponControl
{
	/// <summary>
	/// Holds the timer and phase for one stream. Placement is left entirely to the FireEvent
	/// handler.
	/// </summary>
	private class VulcanCannon
	{
		public delegate void Fire(float sin);
		public event Fire FireEvent; 
		
		private const int Bullets = 16;
		
		private float _phase;
		private float _time;
		private bool _linear;
		/// <summary>
		/// Copied at construction, so later changes to FireRate or its static multiplier do not
		/// reach an existing cannon.
		/// </summary>
		private readonly float _firerate;
		
		public VulcanCannon(float startPhase, float firerate, bool linear)
		{
			_firerate = firerate;
			// Backdating by one interval lets the first Update fire at once.
			_time = Time.time - _firerate;
			_phase = startPhase;
			_linear = linear;
		}

		public void Update()
		{
			if (Time.time - _time >= _firerate)
			{
				if (!_linear)
				{
					FireEvent(Mathf.Sin(_phase));
				
					// Each shot advances the phase by 2π/16, so the sway repeats every 16 shots.
					// Pulling the phase back by one turn after it passes 2π keeps it bounded
					// without changing the sine.
					_phase += (2*Mathf.PI)/Bullets;
					_phase -= (_phase > 2*Mathf.PI) ? 2*Mathf.PI : 0;
				}
				else
				{
					FireEvent(0);
				}
				
				_time = Time.time;
			}
		}
	}	
	
	public GameObject ProjectilePrefab;
	public float YOffset; 
	
	private VulcanCannon[] _cannons;
	// Awake
	// Use this for initialization
	void Awake ()
	{
		base.Awake();

		_cannons = new VulcanCannon[Count];
		
		if (Count == 1 || Count == 2)
		{
			for (int i = 0; i < Count; i++)
			{
				// Starting phases 0 and π make the second cannon's sine the negative of the
				// first's, so the two streams sway as mirror images.
				_cannons[i] = new VulcanCannon(i*Mathf.PI, FireRate, false);
				_cannons[i].FireEvent += (sin) =>
				{
					float xLeft = LeftAnchor.position.x;
					float xRight = RightAnchor.position.x;
					float attenuation = 0.7f;
					// The sway reaches 70% of half the distance between the side anchors. It is
					// read on every shot, so it follows the anchors as they move.
					float rel = ((xRight - xLeft)/2)*attenuation;
					
					GameObject bullet = ObjectsCache.SharedObjectsCache.GetGameObject(ProjectilePrefab,
					                                                                     MiddleAnchor.position +
					                                                                     new Vector3(rel*sin,
					                                                                            0.3f
					                                          ));
					BasePlayerBulletController controller = bullet.GetComponent<BasePlayerBulletController>();
					if (controller != null) controller.Damage = Damage;
				};
			}
		}
		else if (Count == 3)
		{
			// The outer cannons start at sine 1 and -1 and sway opposite each other around a
			// straight centre stream. They reach up to a quarter of the left-to-right span and sit
			// at YOffset height.
			_cannons[0] = new VulcanCannon(Mathf.PI/2, FireRate, false);
			_cannons[1] = new VulcanCannon(0, FireRate, true);
			_cannons[2] = new VulcanCannon(3*Mathf.PI/2, FireRate, false);
			
			
			for (int i = 0; i <= 2; i++)
			{
				int j = i;
				_cannons[i].FireEvent += (sin) =>
				{
					float xLeft = LeftAnchor.position.x;
					float xRight = RightAnchor.position.x;
					float rel = ((xRight - xLeft)/2);
					
					GameObject bullet = ObjectsCache.SharedObjectsCache.GetGameObject(ProjectilePrefab, 
					                                                                     MiddleAnchor.position +
					                                                                     new Vector3(0, 0) + 
					                                                                     new Vector3(rel*sin/2,
					                                                                           YOffset
					                                       			)
					                                       );

					BasePlayerBulletController controller = bullet.GetComponent<BasePlayerBulletController>();
					if (controller != null) controller.Damage = Damage;
				};
			}
		}
		else if (Count == 4)
		{
			for (int i = 0; i <= 1; i++)
			{
				// Within each pair, phases 0 and π make neighbouring streams sway in opposite
				// directions.
				_cannons[i*2] = new VulcanCannon(0, FireRate, false);
				_cannons[i*2 + 1] = new VulcanCannon(Mathf.PI, FireRate, false);

				for (int j = 0; j <= 1; j++)
				{
					// Copies of the loop indices are captured because a C# for-loop variable is
					// shared by every closure created in that loop.
					int k = i;
					int n = j;
					_cannons[i*2 + j].FireEvent +=
						(sin) =>
						{
							float xLeft = LeftAnchor.position.x;
							float xRight = RightAnchor.position.x;
							float rel = ((xRight - xLeft)/4);
							
							// Base x offsets of -1.5, -0.5, 0.5 and 1.5 quarter-spans spread the
							// four streams evenly. Anchors 2 apart put them at -0.75, -0.25, 0.25
							// and 0.75 before sway.
							GameObject bullet =
								ObjectsCache.SharedObjectsCache.GetGameObject(ProjectilePrefab,  
								                                                                   MiddleAnchor.position +
								                                                                   new Vector3(
								                                                                         rel*(2*k + n - 1.5f),
								                                                                         0
								                                                                     )
								                                                                   + new Vector3(
								                                                                         rel*sin/2,
								                                                                         0.3f
								                                       )
								    );

							BasePlayerBulletController controller =
								bullet.GetComponent<BasePlayerBulletController>();
							if (controller != null) controller.Damage = Damage;
						};
				}
			}
		}
	}

	void Update()
	{
		foreach (var cannon in _cannons)
		{
			cannon.Update();
		}
	}
}
