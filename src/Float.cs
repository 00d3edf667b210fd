/*
 * Simulates a floating object with voxel buoyancy plus scripted drift. Start samples points over
 * the collider, merges them down to a limit and splits one Archimedes force evenly among them;
 * FixedUpdate applies that share plus damping at each submerged point against a flat water level
 * of zero. Update ages the object, lowers its buoyancy over the first half of its life, and moves
 * it either along a fixed diagonal or toward the player once hooked. Collisions switch between
 * hooked, trapped and beached states, and the static hookSpeed is shared with the hook scripts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Float : MonoBehaviour
{
	float age;
	Rigidbody _rigidbody;
	const float DAMPFER = 0.1f;  // less value, move with bigger speed
	const float WATER_DENSITY = 1000f;
	bool isHooked;
	bool isTrap;
	Transform tPlayer;

	// Voxel
	float voxelHalfHeight;
	Vector3 localArchimedesForce;
	List<Vector3> voxels;
	bool isMeshCollider;

	public float density = 500f;  // density of buoyant object (wood = 300-600kg/m3, steel 7800kg/m3, lightweight cubes (30kg))

	[Space]
	public bool isConcave;  // use concave mesh collider for voxels

	public int slicesPerAxis = 2;	// number of voxels per axis, total number is x*x*x (2 - 2*2*2 = 8 voxels)
	public int voxelsLimit = 16; // control over how many points will be used, less gives better performance, but poor accuracy (8-16)

	[Space]
	public float lifeTime = 120f;
	public float speed;

	[Space]
	public bool itHook;
	/// <summary>
	/// Shared by every instance; Hook sets it to 7 while the hook button is held with a hook out,
	/// and HookHandler sets it back to 0 on release.
	/// </summary>
	public static int hookSpeed;
	public bool itBomb;
	bool autoHook;
	bool onIsland;

	// Use this for initialization
	void Awake ()
	{
		tPlayer = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void Start ()
	{
		Debug.Log ("wq debug Float::Start method executed...");

		// Store rotation, and set it to zero to properly calculate voxels
		Quaternion rot = transform.rotation;
		// Position is zeroed along with rotation, so the world-space bounds read during slicing
		// coincide with the local frame.
		Vector3 pos = transform.position;
		transform.rotation = Quaternion.identity;
		transform.position = Vector3.zero;

		if (GetComponent<Collider>() == null)
			gameObject.AddComponent<BoxCollider>();
		isMeshCollider = GetComponent<MeshCollider>() != null;

		Bounds bounds = GetComponent<Collider>().bounds;

		// The result is the smallest bounds side divided by 2 * slicesPerAxis, which is half a
		// voxel edge; for example, sides 1 × 0.4 × 2 with 2 slices give 0.4 / 4 = 0.1.
		if (bounds.size.x < bounds.size.y)
			voxelHalfHeight = bounds.size.x;
		else
			voxelHalfHeight = bounds.size.y;

		if (bounds.size.z < voxelHalfHeight)
			voxelHalfHeight = bounds.size.z;

		voxelHalfHeight /= 2 * slicesPerAxis;

		if (GetComponent<Rigidbody>() == null)
			gameObject.AddComponent<Rigidbody>();
		
		// The y term is multiplied by zero, so the centre of mass ends up at the bounds centre in
		// local space.
		GetComponent<Rigidbody>().centerOfMass = new Vector3 (0, -bounds.extents.y * 0f, 0) + transform.InverseTransformPoint(bounds.center);

		voxels = SliceIntoVoxels(isMeshCollider && isConcave);

		 // Restore rotation and position
		transform.rotation = rot;
		transform.position = pos;

		// Volume is mass over density; for example, mass 1 and density 500 give 0.002, and with a
		// gravity of 9.81 the total lift is 1000 * 9.81 * 0.002 = 19.62.
		float objectVolume = GetComponent<Rigidbody>().mass / density;

		// Welding runs before the force is divided, so each voxel's share uses the final point
		// count.
		WeldPoints(voxels, voxelsLimit);

		float archimedesForceMagnitude = WATER_DENSITY * Mathf.Abs(Physics.gravity.y) * objectVolume;
		localArchimedesForce = new Vector3(0, archimedesForceMagnitude, 0) / voxels.Count;

		isHooked = false;
		isTrap = false;
		onIsland = false;
		_rigidbody = gameObject.GetComponent<Rigidbody>();

		if (ProtectedPrefs.GetInt ("AutoHook") > 0) {
			autoHook = true;
		} else {
			autoHook = false;
		}
	}

	void OnCollisionEnter (Collision other)
	{
		Debug.Log ("wq debug Float::OnCollisionEnter method executed..., other.transform.tag=" + other.transform.tag + ",this.itHook=" + itHook + ", this.itBomb=" + itBomb);

		if (itHook) {
			// A hook touching layer 4, 9 or 13 while below a height of 0.3 latches: it is tagged
			// Hook and gets speed 5, which lets Update start pulling it toward the player.
			if (other.transform.gameObject.layer == 4 || other.transform.gameObject.layer == 9 || other.transform.gameObject.layer == 13) {
				if (transform.position.y < 0.3f) {
					isHooked = true;
					gameObject.tag = "Hook";
					speed = 5;
				}
			}

			// Touching the player or layer 9 also turns the hook into a kinematic trigger, so it
			// stops colliding while it is reeled.
			if (other.transform.tag == "Player" || other.transform.gameObject.layer == 9) {
				GetComponent<Collider> ().isTrigger = true;
				GetComponent<Rigidbody>().isKinematic = true;
				isHooked = true;
				gameObject.tag = "Hook";
				speed = 5;
				return;
			}
		} else if (!itBomb) {
			// An item hit by a hook becomes a kinematic trigger parented to the hook, 0.1 back
			// along its local x axis. This script is then disabled, so the item rides along
			// without buoyancy or drift.
			if (other.transform.tag == "Hook") {
				GetComponent<Rigidbody>().isKinematic = true;
				transform.parent = other.transform;
				transform.localPosition = new Vector3(-0.1f, 0, 0);
				GetComponent<Collider> ().isTrigger = true;
				GetComponent<Float> ().enabled = false;

			}
			// Returning here skips the island check for that contact; while isTrap is set, Update
			// does nothing.
			if (other.transform.tag == "Trap") {
				isTrap = true;
				return;
			}
			if (other.transform.tag == "Island") {
				onIsland = true;
			}
		}
	}

	/// <summary>
	/// Leaving an island makes the body kinematic, so forces no longer move it.
	/// </summary>
	void OnCollisionExit (Collision other)
	{
		if (other.transform.tag == "Trap")
			isTrap = false;
		else if (other.transform.tag == "Island") {
			onIsland = false;
			GetComponent<Rigidbody> ().isKinematic = true;
		}
	}

	void Update ()
	{
		// Trapped or beached objects neither age nor move.
		if (!isTrap && !onIsland) {
			if (age < lifeTime) {
				age += Time.deltaTime;

				// Density rises during the first half of the lifetime, and the buoyant force falls
				// with it.
				if (age < lifeTime / 2f) {
					// Density rises by 1 per second; for example, with lifeTime 120 and a start of
					// 500 it reaches about 560 at 60 seconds, cutting lift to about 500/560 of the
					// original.
					density += Time.deltaTime;
					localArchimedesForce = new Vector3(0, WATER_DENSITY * Mathf.Abs(Physics.gravity.y) * _rigidbody.mass / density, 0) / voxels.Count;
				}
			} else {
				// Hooks are never removed by age; every other object is destroyed once its
				// lifetime has passed.
				if (!itHook)
					Destroy (gameObject);
			}
			if (!isHooked) {	
				// Unhooked objects move speed units per second toward a point offset by -5 on x
				// and z, so they drift diagonally by setting the rigidbody position directly.
				_rigidbody.position = Vector3.MoveTowards (transform.position, transform.position - new Vector3 (5, 0, 5), speed * Time.deltaTime);

			} else {
				if (!itBomb) {
					// Without auto hook, reeling uses the shared hookSpeed, which is zero while
					// the button is up; with auto hook it uses the object's own speed.
					if (!autoHook) {
						_rigidbody.position = Vector3.MoveTowards (transform.position, tPlayer.position, hookSpeed * Time.deltaTime);
					} else {
						_rigidbody.position = Vector3.MoveTowards (transform.position, tPlayer.position, speed * Time.deltaTime);
					}
					// Only the hook object itself is removed on reaching within 0.5 of the player.
					if (itHook && Vector3.Distance (transform.position, tPlayer.position) < 0.5f) {
						Destroy (gameObject);
					}
				}
			} 
		}
	}

	/// <summary>
	/// Places slicesPerAxis³ candidate points at the cell centres of a grid over the collider's
	/// world bounds and converts them to local space. In concave mode only the points inside the
	/// mesh are kept. The bounds-centre fallback matches local space here because Start has zeroed
	/// the transform.
	/// </summary>
	List<Vector3> SliceIntoVoxels(bool concave)
	{
		// output
		List<Vector3> points = new List<Vector3>(slicesPerAxis * slicesPerAxis * slicesPerAxis);

		if (concave) {
			// Sample voxel via collision point
			MeshCollider meshCollider = GetComponent<MeshCollider>();
			bool wasConvex = meshCollider.convex;
			// The collider is made non-convex for the inside test and then restored to its
			// previous setting.
			meshCollider.convex = false;

			Bounds bounds = GetComponent<Collider>().bounds;

			// Find out how many points will be inside MeshCollider
			for (int x = 0; x < slicesPerAxis; x++) {
				for (int y = 0; y < slicesPerAxis; y++) {
					for (int z = 0; z < slicesPerAxis; z++) {
						// Each cell centre sits half a cell in from the bounds minimum; for
						// example, a size of 2 with 2 slices gives offsets 0.5 and 1.5.
						float newX = bounds.min.x + bounds.size.x / slicesPerAxis * (0.5f + x);
						float newY = bounds.min.y + bounds.size.y / slicesPerAxis * (0.5f + y);
						float newZ = bounds.min.z + bounds.size.z / slicesPerAxis * (0.5f + z);

						Vector3 point = transform.InverseTransformPoint(new Vector3(newX, newY, newZ));

						if (PointIsInsideMeshCollider(meshCollider, point))
							points.Add(point);
					}
				}
			}

			if (points.Count == 0)
				points.Add(bounds.center);

			meshCollider.convex = wasConvex;
		} else {
			// Sample voxel from model's bound
			Bounds bounds = GetComponent<Collider>().bounds;

			for (int x = 0; x < slicesPerAxis; x++) {
				for (int y = 0; y < slicesPerAxis; y++) {
					for (int z = 0; z < slicesPerAxis; z++) {
						float newX = bounds.min.x + bounds.size.x / slicesPerAxis * (0.5f + x);
						float newY = bounds.min.y + bounds.size.y / slicesPerAxis * (0.5f + y);
						float newZ = bounds.min.z + bounds.size.z / slicesPerAxis * (0.5f + z);
						Vector3 point = transform.InverseTransformPoint(new Vector3(newX, newY, newZ));

						points.Add(point);
					}
				}
			}
		}
		return points;
	}

	/// <summary>
	/// A point counts as inside when rays started 1000 units out along each of the six axes, each
	/// cast 1000 units back toward the point, all hit the collider before reaching it.
	/// </summary>
	static bool PointIsInsideMeshCollider (Collider c, Vector3 p)
	{
		// Axis directions to cast from
		Vector3[] v = new Vector3[]
		{
			Vector3.up,
			Vector3.down,
			Vector3.left,
			Vector3.right,
			Vector3.forward,
			Vector3.back
		};

		// raycast hit on all directions (to detect if point is within collider bound)
		foreach (Vector3 direction in v) {
			RaycastHit hit;
			if (c.Raycast(new Ray(p - direction * 1000f, direction), out hit, 1000f) == false)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Checks every pair and returns the nearest two, with firstIndex always below secondIndex; a
	/// list of fewer than two points leaves the defaults 0 and 1.
	/// </summary>
	static void FindClosestPoints (IList<Vector3> list, out int firstIndex, out int  secondIndex)
	{
		float distance = float.MaxValue;
		float maxDistance = float.MinValue;
		firstIndex = 0;
		secondIndex = 1;

		for (int i = 0; i < list.Count - 1; i++) {
			for (int j = i + 1; j < list.Count; j++) {
				float tempDist = Vector3.Distance(list[i], list[j]);
				if (tempDist < distance) {
					distance = tempDist;
					firstIndex = i;
					secondIndex = j;
				}

				if (tempDist > maxDistance)
					maxDistance = tempDist;
			}
		}
	}

	/// <summary>
	/// Repeatedly replaces the closest pair with its midpoint until only targetCount points remain;
	/// for example, 27 points with a limit of 16 take 11 merges.
	/// </summary>
	static void WeldPoints (IList<Vector3> list, int targetCount)
	{
		// at least two voxels needed for buoy physic
		if (list.Count <= 2 || targetCount < 2)
			return;
		
		while (list.Count > targetCount) {
			int firstIndex;
			int secondIndex;

			FindClosestPoints(list, out firstIndex, out secondIndex);

			Vector3 newPoint = (list[firstIndex] + list[secondIndex]) * 0.5f;
			// The higher index is removed first so that the lower index still refers to the
			// intended element.
			list.RemoveAt(secondIndex);
			list.RemoveAt(firstIndex);
			list.Add(newPoint);
		}
	}

	/// <summary>
	/// The water surface is flat at height zero everywhere.
	/// </summary>
	float GetWaterLevel (float x, float z)
	{
		return 0;
	}

	void FixedUpdate ()
	{
		if (!onIsland) {
			foreach (Vector3 v in voxels) {
				Vector3 worldV = transform.TransformPoint (v);
				float waveHeight = GetWaterLevel (worldV.x, worldV.z);

				if (worldV.y - voxelHalfHeight < waveHeight) {
					// With the surface at 0 and a half-height of 0.1, a voxel centred at 0 gives k
					// = 0.5 and one centred at -0.1 gives 1. Buoyancy scales with the square root
					// of k.
					float k = (waveHeight - worldV.y) / (voxelHalfHeight * 2) + 0.5f;
					//  k = relative submersed volume of this voxel
					if (k > 1) {
						k = 1;
					} else if (k < 0) {
						k = 0;
					}

					Vector3 localVelocity = GetComponent<Rigidbody> ().GetPointVelocity (worldV);
					// Damping opposes the velocity at that point and is scaled by the body's mass.
					Vector3 localDamping = -localVelocity * DAMPFER * GetComponent<Rigidbody> ().mass;
					Vector3 force = localDamping + Mathf.Sqrt (k) * localArchimedesForce;
					GetComponent<Rigidbody> ().AddForceAtPosition (force, worldV);
				}
			}
		}
	}
}
