/*
 * Spawns particle systems from queued requests and keeps their count bounded. CreateParticle only
 * queues a request, and each Update first turns all pending requests into playing systems, then
 * retires finished ones. Live systems sit in particleQueue in spawn order. Retired or evicted ones
 * are destroyed or, when reuse is on, stopped, cleared and held in reuseQueue, which is drawn from
 * before any new prefab is instantiated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ParticleSpawnar : MonoBehaviour {

	/// <summary>
	/// Defaults place the effect at screen (0,0,0) and keep the prefab's own particle limit.
	/// </summary>
	public class CreateParam
	{
		public bool isWorldPos = false;
		public Vector3 screenPosition = new Vector3(0.0f,0.0f,0.0f);
		public int maxParticles = -1;
		public Vector3 worldPosition = new Vector3(0.0f,0.0f,0.0f);
		//________________________________________________________
	}
	/// <summary>
	/// At the cap, each new request evicts the oldest tracked system first, so the count never
	/// rises above it.
	/// </summary>
	[SerializeField]
	private int MaxParticleNum = 200;

	[SerializeField]
	private bool enableReuseParticle = true;

	[SerializeField]
	private ParticleSystem[] particleSys_Prefab;

	/// <summary>
	/// Takes precedence over enableReuseParticle wherever both are checked.
	/// </summary>
	[SerializeField]
	private bool enableDeleteParticle = false;

	[SerializeField]
	private Camera camera;

	private Queue<ParticleSystem> particleQueue;

	private Queue<ParticleSystem> reuseQueue;

	private Queue<CreateParam> createQueue;

	// Use this for initialization
	public void Initialize () {
		// Runs from Start; CreateParticle enqueues into createQueue, so it must not be called
		// before this.
		this.particleQueue = new Queue<ParticleSystem>();
		this.reuseQueue = new Queue<ParticleSystem>();
		this.createQueue = new Queue<CreateParam>();
	}

	/// <summary>
	/// 生成パラメータを新規作成
	/// </summary>
	/// <param name="param">Param.</param>
	public void CreateParticle(CreateParam param = null )
	{
		//________________________________________________________
		CreateParam cp = param;
		//________________________________________________________
		if( cp == null )
		{
			cp = new CreateParam();
		}
		//________________________________________________________
		this.createQueue.Enqueue(cp);
	}

	private ParticleSystem GetNewParticleSystem()
	{
		//________________________________________________________
		ParticleSystem ps = null;
		//________________________________________________________
		if( this.reuseQueue.Count > 0 )
		{
			// Recycled systems go first, so instantiation happens only when none are waiting.
			ps = this.reuseQueue.Dequeue();
		}
		else
		{
			//________________________________________________________
			int index = Random.Range(0,this.particleSys_Prefab.Length);
			// Random.Range with int bounds excludes the upper one, so any prefab index can be
			// picked; the array must not be empty here.
			ps = Instantiate(this.particleSys_Prefab[index]) as ParticleSystem;
			//________________________________________________________
		}
		//________________________________________________________
		return ps;
		//________________________________________________________
	}

	private void ResetParticleSystem( ParticleSystem ps )
	{
		if( ps != null )
		{
			// Stop then Clear, so a reused system restarts with no leftover particles.
			ps.Stop();
			ps.Clear();
		}
	}

	private void CreateParticleInternal( CreateParam param )
	{
		//________________________________________________________
		if( this.particleQueue == null )
		{
			return;
		}
		//________________________________________________________
		if( this.particleQueue.Count >= this.MaxParticleNum )
		{
			//________________________________________________________
			ParticleSystem ps = this.particleQueue.Dequeue();
			//________________________________________________________
			if( this.enableDeleteParticle )
			{
				// With neither option set, the evicted system is only dropped from tracking and
				// stays in the scene.
				Destroy(ps.gameObject);
			}
			//________________________________________________________
			else if( this.enableReuseParticle )
			{
				ResetParticleSystem(ps);
				this.reuseQueue.Enqueue(ps);
			}
			//________________________________________________________
		}
		//________________________________________________________
		ParticleSystem newParticle = GetNewParticleSystem();
		//________________________________________________________
		if( param.isWorldPos ) //世界座標系で基準位置をきめる
		{
			newParticle.transform.position = new Vector3(param.worldPosition.x,
		                              param.worldPosition.y,
		                              param.worldPosition.z);
		}
		else//Screen上から基準位置を割り出す
		{

			//________________________________________________________
			if( camera == null )
			{
				// Falls back to the main camera and keeps it; if none exists the position is left
				// as is, so a recycled system stays where it last played.
				camera = Camera.main;
			}
			//________________________________________________________
			if( camera != null )
			{
				// screenPosition.z is the distance in front of the camera, so with the default 0 a
				// perspective camera yields its own position.
				Vector3 pos = camera.ScreenToWorldPoint(param.screenPosition);

				newParticle.transform.position = new Vector3(pos.x,
				                                             pos.y,
				                                             pos.z);
			}
			//________________________________________________________
		}
		//________________________________________________________
		if( param.maxParticles > 0 )
		{
			// Only positive values override; the default -1 keeps the prefab's setting, and a
			// recycled system keeps any earlier override.
			newParticle.maxParticles = param.maxParticles;
		}
		//________________________________________________________
		newParticle.Play();
		ParticleSystem dustPs = newParticle.GetComponentInChildren<ParticleSystem>();
		if(dustPs != null) dustPs.Play();
		// Added at the back, so particleQueue stays ordered from oldest to newest.
		this.particleQueue.Enqueue(newParticle);
		//________________________________________________________
	}

	private void UpdateCreateParticle()
	{
		//________________________________________________________
		if( this.createQueue == null )
		{
			return;
		}
		//________________________________________________________
		while( this.createQueue.Count > 0 )
		{
			//________________________________________________________
			CreateParam param = this.createQueue.Dequeue();
			//________________________________________________________
			CreateParticleInternal(param);
			//________________________________________________________
		}
		//________________________________________________________
	}

	private void UpdateParticles()
	{
		// Requests become systems before retirement runs in the same frame.
		UpdateCreateParticle();
		//________________________________________________________
		if( this.particleQueue == null )
		{
			return;
		}
		//________________________________________________________
		while( this.particleQueue.Count > 0 )
		{
			//________________________________________________________
			ParticleSystem ps = this.particleQueue.Peek();
			//________________________________________________________
			if( ps != null && ( ps.IsAlive() == false ))
			{
				this.particleQueue.Dequeue();

				if( this.enableDeleteParticle )
				{
					Destroy(ps.gameObject);
				}

				//********************************************************
				else if( this.enableReuseParticle )
				{
					// Also resets the particle system GetComponentInChildren finds, which spawning plays
					// again after the main one (ps itself, when it holds one).
					ResetParticleSystem(ps);

					ParticleSystem dustPs = ps.GetComponentInChildren<ParticleSystem>();
					ResetParticleSystem(dustPs);

					this.reuseQueue.Enqueue(ps);
				}
			}
			else
			{
				// Only the front is examined, so an older long-lived effect holds back retirement
				// of newer finished ones until it ends.
				break;
			}
		}
		//________________________________________________________
	}
	
	private void Start () {
		this.Initialize();
	}

	// Update is called once per frame
	private void Update () {
		this.UpdateParticles();
	}
}
