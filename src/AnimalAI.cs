using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

/// <summary>
/// Drives one wild animal. It wanders between random reachable points, chases the player inside
/// currentAttackRange and attacks within attackDistance. After death it becomes a carcass that the
/// player can carve.
/// </summary>
public class AnimalAI : MonoBehaviour 
{
	enum AnimalClass
	{
		bear,
		boar
	}

	[SerializeField]
	private float animalHealth = 100f;
	[SerializeField]
	private float walkSpeed = 1f;
	[SerializeField]
	private float runSpeed = 2f;
	[SerializeField]
	private float attackRadius = 5f;
	[SerializeField]
	private float attackDistance = 2f;
	[SerializeField]
	private float distanceToWaypoint = 2f;
	[SerializeField]
	private float damage = 10f;
	[SerializeField]
	private AnimalClass animalClass;
	[SerializeField]
	private bool shakeEffect;

	public AudioClip[] attackSounds;
	public AudioClip runSound;
	public AudioClip deathSound;

	[HideInInspector]
	public int dropCount;

	private NavMeshAgent agent;
	private Animation animation;
	private AudioSource soundAnimal;
	private PlayerStats playerStats;
	private AnimalGenerator animalGenerator;
	private bool death;
	private float currentAttackRange;
	private Transform bloodSplatGo;
	private Image[] bloodSplat = new Image[2];
	private Transform tPlayer;
	private Vector3 waypoint;


	//initialization
	void Awake(){
		Debug.Log("wq debug AnimalAI::Awake method executed...");
		agent = GetComponent<NavMeshAgent>();
		animation = GetComponent<Animation>();
		soundAnimal = GetComponent<AudioSource>();
		// Each of the "Player", "BloodSplat" and "Island" tags must be on an object in the scene
		// when the animal spawns; otherwise the lookup returns null and .transform throws.
		tPlayer = GameObject.FindGameObjectWithTag("Player").transform;
		playerStats = tPlayer.GetComponent<PlayerStats>();
		bloodSplatGo = GameObject.FindGameObjectWithTag("BloodSplat").transform;
		animalGenerator = GameObject.FindGameObjectWithTag("Island").GetComponent<AnimalGenerator>();
	}
	void Start() {
		Debug.Log("wq debug AnimalAI::Start method executed...");
		currentAttackRange = attackRadius;
		death = false;
		// AnimalCraft reads dropCount. A value of 2 yields two meat and two skin; anything else
		// yields one of each.
		if(animalClass == AnimalClass.bear){
			dropCount = 2;
		}else{
			dropCount = 1;
		}
		waypoint = RandomPoint(transform.position);
		// Children 0 and 3 of the BloodSplat object must carry Image components, because
		// AttackedHUD shows them in turn.
		bloodSplat[0] = bloodSplatGo.GetChild(0).GetComponent<Image>();
		bloodSplat[1] = bloodSplatGo.GetChild(3).GetComponent<Image>();	
	}

	//random positions for animal movement
	Vector3 RandomPoint(Vector3 center) {
		NavMeshHit hit;
		int i;
		// Up to 30 tries. Each picks a point within 8 units, snaps it to the NavMesh within 4
		// units (area mask 1), and accepts it only if the agent has a complete path there. If all
		// 30 fail, the animal keeps its current position and Update searches again next frame.
		for (i = 0; i < 30; i++){
			Vector3 randomPoint = center + Random.insideUnitSphere * 8f;
			if (NavMesh.SamplePosition(randomPoint, out hit, 4f, 1)){
				NavMeshPath path = new NavMeshPath ();
				agent.CalculatePath (hit.position, path);
				if (path.status == NavMeshPathStatus.PathComplete) {
					return hit.position;
				}
			}
		}
		return transform.position;
	}

    //update animal status every frame
	void Update () {
		if(!death){
		    //distance between an animal and the player instances into variables
			float distanceToPlayer = Vector3.Distance(tPlayer.position, transform.position); 
			Quaternion lookRotationToPlayer = Quaternion.LookRotation(tPlayer.position - transform.position, Vector3.up);
		
			//animal sees or no player
		    if(distanceToPlayer >= currentAttackRange || tPlayer.position.y > transform.position.y + 1f){
			    //the animal moves in random directions if it is searching for the player
			    if(Vector3.Distance(waypoint, transform.position) >= distanceToWaypoint){
				    Quaternion lookRotationToWaypoint = Quaternion.LookRotation(waypoint - transform.position, Vector3.up);
				    // Slerp by deltaTime turns only part of the way each frame, easing toward the
				    // target.
				    transform.rotation = Quaternion.Slerp(transform.rotation,lookRotationToWaypoint, Time.deltaTime);
				    agent.destination = waypoint;
				    agent.speed = walkSpeed;
				    animation.Play("Walk", PlayMode.StopAll);
			    }else{
				    //waypoints have reached, generate new ones
				    waypoint = RandomPoint(transform.position); 
			    } 
			
			//if the animal sees the player
		    }else if(distanceToPlayer < currentAttackRange && distanceToPlayer > attackDistance){
			    //run to the player
			    transform.rotation = Quaternion.Slerp (transform.rotation, lookRotationToPlayer, Time.deltaTime);
			    agent.destination = tPlayer.position;
			    animation.Play("Run", PlayMode.StopAll);

			    if(shakeEffect)
				    CameraShake.Shake(0.06f, 0.06f, CameraShake.ShakeMode.XY);
				
			    // The run sound plays only on the switch to running. Speed stays at runSpeed until
			    // walking or attacking changes it.
			    if(agent.speed != runSpeed){
				    soundAnimal.PlayOneShot(runSound);
				    agent.speed = runSpeed;
			    }
			
			//if the animal has reached the player
		    }else if(distanceToPlayer <= attackDistance){
			    transform.rotation = Quaternion.Slerp (transform.rotation, lookRotationToPlayer, Time.deltaTime);
			    agent.speed = 0;
			
			    //start the attack animation
			    if(!animation.IsPlaying("GetHit") && !animation.IsPlaying("Attack1") 
				&& !animation.IsPlaying("Attack2") && !animation.IsPlaying("Attack3")){
				    animation.Play("Attack"+Random.Range(1,4), PlayMode.StopAll);
				    soundAnimal.PlayOneShot(attackSounds[Random.Range(0, attackSounds.Length)]);
				    if(shakeEffect){
					    CameraShake.Shake(0.08f, 0.08f, CameraShake.ShakeMode.XY);
				    }
				    AnimalAttack();
			    }
		    }
		}
	}

	void AnimalAttack(){
		//if the animal has reached the player
		Vector3 dirForward = transform.TransformDirection(Vector3.forward);
		RaycastHit hit;
		// The 2-unit ray must hit a collider tagged "ItemAbserb" to count as a hit. Damage applies
		// only while currentHealth is above zero.
		if(Physics.Raycast(transform.position, dirForward, out hit, 2f)){ //if the animal has hit the player
			if(hit.collider.gameObject.tag == "ItemAbserb"){
                //the damage inflicts on the player
				if(playerStats.currentHealth > 0){
					playerStats.currentHealth -= damage;
					StartCoroutine(AttackedHUD());
				}else{
					soundAnimal.Stop();
				}
			}
		}
	}

	/// <summary>
	/// Hits after death are ignored. A kill requests GenerateAnimals(1) for a bear and
	/// GenerateAnimals(2) for a boar. A hit that leaves the animal alive widens its chase range for
	/// 3 to 6 seconds.
	/// </summary>
	public void SetDamage(int _damage){ //the amount of damage inflicted on an animal 
		Debug.Log("wq debug AnimalAI::SetDamage method executed..., _damage="+_damage+", this.death="+this.death);
		if(!death){
			animalHealth -= _damage;
			animation.Play("GetHit", PlayMode.StopAll);
			if(animalHealth <= 0){
				death = true;
				agent.enabled = false;
				animation.Play("Death", PlayMode.StopAll);
				soundAnimal.Stop();
				soundAnimal.PlayOneShot(deathSound);
				
				if(animalClass == AnimalClass.bear){
					animalGenerator.GenerateAnimals(1);
					StartCoroutine(DropItems());
				}else if(animalClass == AnimalClass.boar){
					animalGenerator.GenerateAnimals(2);
					StartCoroutine(DropItems());
				}
			}else{
				StartCoroutine(TimerAttackRange(Random.Range(3,7)));
			}
		}
	}

    //a timer of the search the player
	IEnumerator TimerAttackRange(int _maxTime){ 
		int i =0;
		// The chase range becomes five times attackRadius, for example 5 → 25 units. When timers
		// overlap, the first to finish restores the normal range.
		currentAttackRange = attackRadius*5;//if the animal is injured
		while (i < _maxTime){
			i++;
			yield return new WaitForSeconds(1);
		}
		currentAttackRange = attackRadius;
	}

    //show BloodSplat system at the screen when the player if attacked
	IEnumerator AttackedHUD(){ 
		bloodSplat[0].enabled = true;
		Color bloodSplatColor0 = bloodSplat[0].color;
		bloodSplatColor0.a = Random.Range(0.5f,0.8f);
		bloodSplat[0].color = bloodSplatColor0;
		yield return new WaitForSeconds(0.7f);
		bloodSplat[0].enabled = false;
		bloodSplat[1].enabled = true;
		Color bloodSplatColor1 = bloodSplat[1].color;
		bloodSplatColor1.a = Random.Range(0.5f,0.8f);
		bloodSplat[1].color = bloodSplatColor1;
		yield return new WaitForSeconds(0.8f);
		bloodSplat[1].enabled = false;
	}
	
	IEnumerator DropItems(){ //when the animal is dead
		// AnimalCraft allows carving only on objects with this tag.
		transform.tag = "EnemyDeath";
		// The carcass stays for 30*9 = 270 seconds unless carving destroys it first.
		yield return new WaitForSeconds(30*9);
		Destroy(this.gameObject);
	}
}
