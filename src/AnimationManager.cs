/*
 * Drives the first-person hand animations through one swappable state. animationState holds a
 * method, and Update calls it every frame while it is not null. Each state method sets its clip's
 * speed and plays it on the Animation component of the object tagged Hand. Some states also watch
 * the clip's normalizedTime and, near the clip's end, hand over to another state (often Idle) or
 * clear the state. Other scripts choose a state by assigning the public delegate, as AnimalCraft
 * does with Knife and Idle. States also switch the static ItemAbserb.canAbserb flag, which Idle
 * turns back on.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour 
{
	/// <summary>
	/// Pairs a clip with its playback speed. State methods look the clip up by name, so each clip
	/// is expected to be present in the Hand object's Animation component.
	/// </summary>
	[System.Serializable]
	public class AnimationSet
	{
		//the animations of the player
		public AnimationClip animation;
		public float speedAnimation = 1f;
	}
	
	public AnimationSet idleAnimation;
	public AnimationSet hammerAnimation;
	public AnimationSet swimmAnimation;
	public AnimationSet spearAnimation;
	public AnimationSet fishingAnimation;
	public AnimationSet getfishAnimation;
	public AnimationSet fishAnimation;
	public AnimationSet takeitemAnimation;
	public AnimationSet getwaterAnimation;
	public AnimationSet torchAnimation;
	public AnimationSet boatAnimation;
	public AnimationSet knifeAnimation;
	public AnimationSet pistolTakeAnimation;
	public AnimationSet shootingAnimation;
	public AnimationSet hookdropAnimation;
	public AnimationSet hookhideAnimation;
	
	public delegate void AnimationHandle(); //create a delegated instance in the class
	/// <summary>
	/// When this is null, Update calls nothing and the last clip that was played is left to itself.
	/// </summary>
	public AnimationHandle animationState; //create an instance of delegated class in the class

	private Animation animationComponent;
	private Inventory inventoryManager;
	private Water waterScript;

	void Awake(){
		Debug.Log("wq debug AnimationManager::Awake method executed...");
		waterScript = GameObject.FindGameObjectWithTag("Water").GetComponent<Water>();
		animationComponent = GameObject.FindGameObjectWithTag("Hand").GetComponent<Animation>();
		inventoryManager = (Inventory)GameObject.Find("GameController").GetComponent(typeof(Inventory));
	}

	void Start(){
		Debug.Log("wq debug AnimationManager::Start method executed...");
		// Idle is the first state. Until Start runs, the delegate is null and Update does nothing.
		animationState = new AnimationHandle(Idle); //the Idle() fubction is the instance of the AnimationHandle class
	}

	void Update () {
		if(animationState != null)
			animationState(); //invoke the Idle() fubction (call the Idle() function)
	}

	public void Idle(){ //the animation of the idle
		// Idle runs every frame while it is the state, so canAbserb is set true each frame. A
		// state that sets it false keeps it false only until Idle runs again.
		animationComponent[idleAnimation.animation.name].speed = idleAnimation.speedAnimation;
		animationComponent.Play(idleAnimation.animation.name);
		ItemAbserb.canAbserb = true;
	}
	
    public void HammerBuild(){
		Debug.Log("wq debug AnimationManager::HammerBuild method executed...");
		ItemAbserb.canAbserb = false; //it means that instancies of ItemAbserb class can't do anymore
		animationComponent[hammerAnimation.animation.name].speed = hammerAnimation.speedAnimation;
		animationComponent.Play(hammerAnimation.animation.name);
		// Play is called every frame, but a clip that is already playing keeps its time.
		// normalizedTime therefore keeps growing, and once the hammer clip is 70 percent through,
		// the state returns to Idle.
		if(animationComponent[hammerAnimation.animation.name].normalizedTime > 0.7f){
			animationState = new AnimationHandle(Idle);
		}
	}
	
	/// <summary>
	/// Swimming, Fishing, HookHide, Torch, TorchHide, PistolTake, Shoot and Boat never leave on
	/// their own. They stay the state until another script assigns a new one.
	/// </summary>
	public void Swimming(){
		animationComponent[swimmAnimation.animation.name].speed = swimmAnimation.speedAnimation;
		animationComponent.Play(swimmAnimation.animation.name);
	}
	
	public void Spear(){
		Debug.Log("wq debug AnimationManager::Spear method executed...");
		ItemAbserb.canAbserb = false;
		animationComponent[spearAnimation.animation.name].speed = spearAnimation.speedAnimation;
		animationComponent.Play(spearAnimation.animation.name);
		if(animationComponent[spearAnimation.animation.name].normalizedTime > 0.9f){
			// Spear and Knife end by clearing the state instead of returning to Idle. No state
			// method runs after them until another script assigns one.
			animationState = null;
		}
	}

	public void Knife()
	{
		Debug.Log("wq debug AnimationManager::Knife method executed...");
		ItemAbserb.canAbserb = false;
		animationComponent[knifeAnimation.animation.name].speed = knifeAnimation.speedAnimation;
		animationComponent.Play(knifeAnimation.animation.name);
		if (animationComponent[knifeAnimation.animation.name].normalizedTime > 0.9f)
		{
			animationState = null;
		}
	}
	
	public void FishGet(){
		Debug.Log("wq debug AnimationManager::FishGet method executed...");
		ItemAbserb.canAbserb = false;
		animationComponent[getfishAnimation.animation.name].speed = getfishAnimation.speedAnimation;
		animationComponent.Play(getfishAnimation.animation.name);
		if(animationComponent[getfishAnimation.animation.name].normalizedTime > 0.9f){
			animationState = new AnimationHandle(Idle);
			// On finishing, it also selects item panel slot 0 as well as returning to Idle.
			inventoryManager.ItemPanelSelect(0);
		}	
	}
	
	public void Fishing(){ //Player sees the line
		Debug.Log("wq debug AnimationManager::Fishing method executed...");
		ItemAbserb.canAbserb = false;
		animationComponent[fishingAnimation.animation.name].speed = fishingAnimation.speedAnimation;
		animationComponent.Play(fishingAnimation.animation.name);
	}
	
	public void TakeFish(){ //Player sees the fish
		Debug.Log("wq debug AnimationManager::TakeFish method executed...");
		animationComponent[fishAnimation.animation.name].speed = fishAnimation.speedAnimation;
		animationComponent.Play(fishAnimation.animation.name);		
		if(animationComponent[fishAnimation.animation.name].normalizedTime > 0.9f){
			animationState = new AnimationHandle(Idle);
		}	
	}
	
	public void TakeItem(){ //the animation how player take an item
		Debug.Log("wq debug AnimationManager::TakeItem method executed...");
		animationComponent[takeitemAnimation.animation.name].speed = takeitemAnimation.speedAnimation;
		animationComponent.Play(takeitemAnimation.animation.name);
		if(animationComponent[takeitemAnimation.animation.name].normalizedTime > 0.9f){
			// After taking an item, the hand goes back to Swimming when the Water script reports
			// isWater, and to Idle otherwise.
			if(waterScript.isWater){
				animationState = new AnimationHandle(Swimming);
			}else{
				animationState = new AnimationHandle(Idle);
			}
		}
	}

	public void GetWater(){
		Debug.Log("wq debug AnimationManager::GetWater method executed...");
		ItemAbserb.canAbserb = false;
		animationComponent[getwaterAnimation.animation.name].speed = getwaterAnimation.speedAnimation;
		animationComponent.Play(getwaterAnimation.animation.name);
		if(animationComponent[getwaterAnimation.animation.name].normalizedTime > 0.6f){
			animationState = new AnimationHandle(Idle);
		}
	}
	public void HookDrop(){
		Debug.Log("wq debug AnimationManager::HookDrop method executed...");
		ItemAbserb.canAbserb = false;
		animationComponent[hookdropAnimation.animation.name].speed = hookdropAnimation.speedAnimation;
		animationComponent.Play(hookdropAnimation.animation.name);
		if(animationComponent[hookdropAnimation.animation.name].normalizedTime > 0.6f){
			animationState = new AnimationHandle(Idle);
		}
	}
	public void HookHide(){
		Debug.Log("wq debug AnimationManager::HookHide method executed...");
		animationComponent[hookhideAnimation.animation.name].speed = hookhideAnimation.speedAnimation;
		animationComponent.Play(hookhideAnimation.animation.name);
	}
	
	public void Torch(){
		Debug.Log("wq debug AnimationManager::Torch method executed...");
		animationComponent[torchAnimation.animation.name].speed = torchAnimation.speedAnimation;
		animationComponent.Play(torchAnimation.animation.name);
	}
	
	public void TorchHide(){
		Debug.Log("wq debug AnimationManager::TorchHide method executed...");
		// Plays the torch clip backwards: a speed of -1 with time set to the clip's length starts
		// it at the end. While this method is the state, it repeats these steps each frame and
		// sets the time back to the end each time.
		animationComponent[torchAnimation.animation.name].speed = -1;
		animationComponent[torchAnimation.animation.name].time = animationComponent[torchAnimation.animation.name].length;
		animationComponent.Play(torchAnimation.animation.name);
	}
	
	public void PistolTake(){
		Debug.Log("wq debug AnimationManager::PistolTake method executed...");
		animationComponent[pistolTakeAnimation.animation.name].speed = pistolTakeAnimation.speedAnimation;
		animationComponent.Play(pistolTakeAnimation.animation.name);
	}
	
	public void Shoot(){
		Debug.Log("wq debug AnimationManager::Shoot method executed...");
		animationComponent[shootingAnimation.animation.name].speed = shootingAnimation.speedAnimation;
		animationComponent.Play(shootingAnimation.animation.name);
	}

	public void Boat(){
		Debug.Log("wq debug AnimationManager::Boat method executed...");
		animationComponent[boatAnimation.animation.name].speed = boatAnimation.speedAnimation;
		animationComponent.Play(boatAnimation.animation.name);
	}
	
}
