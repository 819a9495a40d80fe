/*
 * Controls a zombie that patrols, senses the player by distance, chases with a NavMeshAgent,
 * attacks in range, takes hits from Attack triggers and dies. Update applies gravity through the
 * CharacterController every frame, even when dead, then handles radar, chasing, attack timing and
 * the end of the damage animation. Movement state lives in isMoveToTarget and target, set by the
 * MoveToTarget overloads and cleared by StopMoveToTarget or by reaching a named target. Animator
 * bools such as walk, run, attack, damage and crawl drive the animation, and Stop resets the
 * movement ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieController : MonoBehaviour {
	
	public CharacterController controller;
	/// <summary>
	/// Local-space velocity; only its y component changes here, decreasing by gravity each frame.
	/// </summary>
	Vector3 moveDirection = Vector3.zero;
	public float life = 1.0f;
	public float gravity;
	string targetTag = "Target";
	string playerTag = "Player";
	string attackTag = "Attack";

	public float radarRange = 5.0f;
	public float speedWalk;
	public float speedRun;
	public float speedCrawl;
	public float attackRange = 0.5f;
	public float attackInterval = 3f;
	GameObject radar;
	public GameObject player;
	public GameObject targets;

	Transform target;
	string targetName;
	bool isMoveToTarget = false;
	public bool isRun = false;
	public bool isDead = false;
	public bool isUnDead = false;
	bool isDamage = false;
	NavMeshAgent agent;
	Animator animator;
	AnimatorStateInfo animInfo;

	public bool isPatrol = false;
	public GameObject[] patrolRoot;
	int patrolRootNumber = 0;
	public bool isRadarOn = false;
	public GameObject[] attackArea;
	public string foundVoice = "Zombie05";
	public string attackVoice = "Zombie19";
	public string damageVoice = string.Empty;
	public string deathVoice = string.Empty;
	float voiceTime = 0f;
	/// <summary>
	/// Starts at 0, so the found voice plays on the first chasing frame; after that it is re-rolled
	/// between 7 and 20 seconds.
	/// </summary>
	float randomVoiceTime;
	bool isAttack = false;
	float attackTime = 0f;
	/// <summary>
	/// Set while heading for a gascan; it suppresses player attacks and the return to chasing after
	/// AttackInterval.
	/// </summary>
	bool isGascan = false;

	void Awake()
	{
		controller = GetComponent<CharacterController>();
		animator = GetComponent<Animator>();
	}

	void Start(){
		agent = GetComponent<NavMeshAgent>();
		// The agent stays disabled until MoveToTarget picks a target.
		agent.enabled = false;
		if (isPatrol) {
			MoveToTarget(patrolRoot[0].name, isRun);
		}
	}

	void Update(){

		moveDirection.y -= gravity * Time.deltaTime;
		Vector3 globalDirection = transform.TransformDirection(moveDirection);
		controller.Move(globalDirection * Time.deltaTime);

		if (isDead) return;

		if (isRadarOn) {
			float dist = Vector3.Distance(player.transform.position, transform.position);
			// The radar fires once, switching off after the player first comes within radarRange.
			if (dist <= radarRange) {
				SingletonMonoBehaviour<SoundManager>.Instance.SetPlay(gameObject, foundVoice);
				MoveToTarget(playerTag, isRun);
				isRadarOn = false;
			}
		}

		if (isMoveToTarget) {
			agent.SetDestination(target.position);


			// No new attack starts while the attack animation flag or the crawl attack timer is set,
			// or while heading for a gascan.
			if(!animator.GetBool("attack") && !isAttack && !isGascan)
			{
			float dist = Vector3.Distance(player.transform.position, transform.position);
				if (dist <= attackRange)
				{
					SingletonMonoBehaviour<SoundManager>.Instance.SetPlay(gameObject, attackVoice);
					Attack();
				}
			}

			// A standing attack ends when the attack state has played once through (normalizedTime
			// at least 1).
			if (animator.GetBool("attack") ) 
			{
				animInfo = animator.GetCurrentAnimatorStateInfo(0);
				if (animInfo.fullPathHash == Animator.StringToHash("Base Layer.attack")
				    && animInfo.normalizedTime >= 1.0f)
					{
						foreach (GameObject obj in attackArea) {
							obj.SetActive(false);
						}
						StopMoveToTarget();
						StartCoroutine(AttackInterval());


					}
			}
			// Crawling attacks set no attack animation flag and instead end after 1.5 seconds of
			// attackTime.
			if (isAttack)
			{
				attackTime += Time.deltaTime;
				if (attackTime >= 1.5)
				{
					isAttack = false;
					foreach (GameObject obj in attackArea) {
						obj.SetActive(false);
					}
					StopMoveToTarget();
					StartCoroutine(AttackInterval());
				}
				
			}
			voiceTime += Time.deltaTime;
			if (voiceTime >= randomVoiceTime)
			{
				SingletonMonoBehaviour<SoundManager>.Instance.SetPlay(gameObject, foundVoice);
				randomVoiceTime = Random.Range(7f,20f);
				voiceTime = 0f;
			}
		}

		
		// This check runs whether or not the zombie is chasing.
		if(animator.GetBool("damage"))
		{
			animInfo = animator.GetCurrentAnimatorStateInfo(0);
			if (animInfo.fullPathHash == Animator.StringToHash("Base Layer.Damage") && animInfo.normalizedTime >= 1.0f)
				{
					animator.SetBool("damage", false);
					isDamage = false;
				}
		}

	}

	IEnumerator AttackInterval()
	{
		yield return new WaitForSeconds(attackInterval);
		// After the pause the zombie resumes chasing the player unless it was sent to a gascan.
		if (!isGascan) MoveToTarget(playerTag, isRun);
		
	}

	/// <summary>
	/// Sets walk or run speed, then targets the player or the child of targets with the given name;
	/// if no child matches, target and agent keep their previous state.
	/// </summary>
	public void MoveToTarget(string targetName, bool isRun)
	{
		if (isDead) return;
		isMoveToTarget = true;
		this.isRun = isRun;

		if (isRun) {
			animator.SetBool("run", true);
			agent.speed = speedRun;
		} else {
			animator.SetBool("walk", true);
			agent.speed = speedWalk;
		}
			
		if (targetName == playerTag) {
			isPatrol = false;
			agent.enabled = true;
			target = player.transform;
			this.targetName = targetName;
		} else {			
				foreach (Transform c in targets.transform) {
					if (c.name == targetName) {
						target = c;
						this.targetName = targetName;
						agent.enabled = true;
						break;
					}
				}

		}
	}

	public void MoveToTarget(GameObject obj)
	{
		// Matches the instantiated clone's name exactly; any other object is simply chased.
		if (obj.name == "Gascan(Clone)")
		{
			isPatrol = false;
			isRadarOn = false;
			isGascan = true;		
		}
		StopMoveToTarget();
		isMoveToTarget = true;
		if (isRun) {
			animator.SetBool("run", true);
			agent.speed = speedRun;
		} else {
			animator.SetBool("walk", true);
			agent.speed = speedWalk;
		}
		agent.enabled = true;
		target = obj.transform;
	}

	/// <summary>
	/// Crawling zombies use the attackTime timer, others the attack animation; the attack areas are
	/// enabled in either case.
	/// </summary>
	void Attack()
	{
		Stop();
		if (animator.GetBool("crawl"))
		{
			attackTime = 0f;
			isAttack = true;
		}
		else
		{
			animator.SetBool("attack", true);
		}
		foreach (GameObject obj in attackArea) {
			obj.SetActive(true);
		}

	}




	void OnTriggerEnter(Collider collider) {

		// Reaching the named target stops movement and disables the agent.
		if (isMoveToTarget && collider.gameObject.tag == targetTag && collider.gameObject.name == targetName) {
			isMoveToTarget = false;
			Stop();
			agent.Stop();
			agent.enabled = false;
		}
		
		if (collider.tag == attackTag) {
			// isDamage blocks further hits until the Damage state finishes playing below, or clears at
			// once when a hit leaves life at 1 or more and plays no damage reaction.
			if (isDamage || isDead) return;
			isDamage = true;
			float damagePoint = collider.gameObject.GetComponent<Attack>().damagePoint;
			string attackSound = collider.gameObject.GetComponent<Attack>().damageSound;
			
			if(attackSound != string.Empty) SingletonMonoBehaviour<SoundManager>.Instance.SetPlay(collider.transform.gameObject, attackSound);
						
			Damage(damagePoint, attackSound);
		}
								
		// On reaching the current patrol point, moves on to the next and wraps to index 0, e.g.
		// with 3 points: 0, 1, 2, 0.
		if (isPatrol) {
			if (collider.gameObject.name == target.name) {
				patrolRootNumber++;
				if (patrolRootNumber >= patrolRoot.Length) patrolRootNumber = 0;
				MoveToTarget(patrolRoot[patrolRootNumber].name, isRun);				
			}
		}

	}

	/// <summary>
	/// Has three outcomes: life at or below 0 kills, life between 0 and 1 plays the damage
	/// reaction, and life of 1 or more only clears isDamage. E.g. life 1.0 hit for 0.5 leaves 0.5
	/// and plays damage.
	/// </summary>
	public void Damage(float damagePoint, string attackSound)
	{
		Stop();
		life -= damagePoint;
		if (life <= 0) {
			SingletonMonoBehaviour<SoundManager>.Instance.SetPlay(gameObject, deathVoice);
			StopMoveToTarget();
			isDead = true;
			foreach (GameObject obj in attackArea) {
				obj.SetActive(false);
			}
			controller.radius = 0.1f;
			// Dying while crawling switches crawl to crawldead; otherwise backfall plays.
			if(animator.GetBool("crawl"))
			{
				animator.SetBool("crawl", false);
				animator.SetBool("crawldead", true);
			}
			else
			{
				animator.SetBool("backfall", true);		
			}


		} else if (life < 1.0f) {
			SingletonMonoBehaviour<SoundManager>.Instance.SetPlay(gameObject, damageVoice);
			animator.SetBool("damage", true);
		} else {
			isDamage = false;
		}
	}

	void Crawl()
	{
		animator.SetBool("crawl", true);
	}

	/// <summary>
	/// Ignored once dead; unrecognised state strings do nothing.
	/// </summary>
	public void ChangeState(string state)
	{
		if (isDead) return;

		switch (state) {
			case "backfall":
				Stop();
				animator.SetBool("backfall", true);
				break;
			case "dead":
				Stop();
				animator.SetBool("dead", true);
				break;
			case "crawl":
				Crawl();
				break;
		}
	}

	public void Stop()
	{
		animator.SetBool("attack", false);
		animator.SetBool("walk", false);
		animator.SetBool("run", false);
		animator.SetBool("idle", true);
	}

	/// <summary>
	/// Checks isActiveAndEnabled before stopping the agent, so it can be called while the agent is
	/// already disabled, as after Start or after reaching a target.
	/// </summary>
	public void StopMoveToTarget()
	{
		isMoveToTarget = false;
		if (agent.isActiveAndEnabled) {
			agent.Stop();
			agent.enabled = false;
		}
		Stop();
	}



}
