/*
 * Spawns and places level content around Global.v_levelOffset. GameStarted, outside the tutorial,
 * derives the meteor cap and spawn delay from MissionHandler's difficulty, seeds the timers, and
 * places fixed obstacles with space mines. Update then runs three timers that spawn meteors, mini
 * meteors and comets while the game is unpaused and not in the tutorial. l_meteors and the meteor
 * count are only read and sorted in this class, not added to. DestroyNearestMeteors and
 * FindMeTarget query that list, and PlaySound indexes the level's sound sources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pairs a meteor with its distance so the list can be sorted by distance.
/// </summary>
public class MeteorDistance {
	public float f_distance;
	public Transform tr_meteor;
	
	public MeteorDistance(float af_dist, Transform atr_meteor) {
		f_distance = af_dist;
		tr_meteor = atr_meteor;
	}
}

public class MeteorDistanceComparer : IComparer<MeteorDistance> {
	/// <summary>
	/// Orders by ascending distance, so the nearest meteor sorts first.
	/// </summary>
	public int Compare(MeteorDistance x, MeteorDistance y) {
		return x.f_distance.CompareTo(y.f_distance);
	}
}

public class LevelHandler : MonoBehaviour {
	internal static LevelHandler Instance;
	/// <summary>
	/// Upper bound on live meteors. Update stops spawning once i_meteors reaches it.
	/// </summary>
	private int i_currMaxMeteors;
	private int i_meteors;
	private float f_meteorBirthDelay;
	
	public List<Transform> l_meteors;
	
	public GameObject go_meteorPrefab,
						go_crystalMeteorPrefab,
						go_goldMeteorPrefab,						
						go_miniMeteorPrefab,
						go_magneticMeteorPrefab,
						go_unityMeteorPrefab;
	
	private GameObject go_tempObject;
	
	public GameObject go_earth;
	public GameObject go_vectrosityStuff;
	public Transform[] tr_orbitParents;
	public Transform tr_stationaryParent;
	
	public int CurrMaxMeteors {
		get {return i_currMaxMeteors;}
		set {i_currMaxMeteors = value;}
	}
	
	/// <summary>
	/// Static shortcut to the singleton's meteor count. It requires Instance to be set.
	/// </summary>
	public static int MeteorCount {
		get {return Instance.i_meteors;}
		set {Instance.i_meteors = value;}
	}
	
	public List<Transform> MeteorList {
		get {return l_meteors;}
		set {l_meteors = value;}
	}
	#region Public-Properties
	public int i_totalMeteorsMin = 150;
	public int i_totalMeteorsMax = 250;
	
	public float f_meteorBirthMin = 0.1f;
	public float f_meteorBirthMax = 0.25f;
	
	public int i_unityMeteorBirthMin = 10;
	public int i_unityMeteorBirthMax = 20;
	/// <summary>
	/// Counts down on each plain meteor spawn. When it reaches zero, a unity meteor replaces that
	/// spawn.
	/// </summary>
	private int i_unityMeteorBirthCounter;

	public float f_miniMeteorBirthDelay = 3f;
	public float f_minimumBirthTreshold = 10f;
	
	public int i_miniGroupChance = 15;
	public int i_miniGroupMinSize = 20,i_miniGroupMaxSize =  30;
	
	
	public int i_goldMeteorChance = 100;
	public int i_crystalMeteorChance = 100;
	public int i_magneticMeteorChance = 100;
	public int i_mineCount = 5;
	private float f_miniMeteorBirthTimer;
	private float f_prevBirthY;
	
	private float f_meteorBirthTimer;
	private Vector3 v_miniMeteorPos;
	#endregion
	
	/// <summary>
	/// Reused scratch list for DestroyNearestMeteors and cleared on each call.
	/// </summary>
	private List<MeteorDistance> l_distances;
	
	public AudioSource[] as_sounds;
	
	public Transform[] tr_blackHoleSpawnPoints, tr_doubleStarSpawnPoints, tr_neutronStarSpawnPoints;
	private GameObject go_obstacle;
	private GameObject go_spaceMines;
	
	private Vector3 v_cometPos, v_cometTarget;
	public float f_cometBirthTime = 30f;
	private float f_cometTimer;
	
	private int i_rand;
	
	private void Awake() {
		Instance = this;
		// The earth is hidden until a non-tutorial game starts.
		go_earth.SetActive(false);
	}
	
	void Start() {
		l_meteors = new List<Transform>();
		l_distances = new List<MeteorDistance>();
	}
	
	public void GameStarted() {
		// Runs before the tutorial check, so vector graphics show in the tutorial too.
		go_vectrosityStuff.SetActive(true);
		if(Tutorial.Instance.isTutorial)
			return;
		
		go_earth.SetActive(true);
		// Difficulty interpolates both values. At a rate of 0.5 the cap is 150 + 100 × 0.5 = 200
		// and the delay is 0.25 − 0.15 × 0.5 = 0.175 seconds.
		i_currMaxMeteors = (int) (i_totalMeteorsMin + (i_totalMeteorsMax - i_totalMeteorsMin) * MissionHandler.Instance.DifficultyRate);
		f_meteorBirthDelay = f_meteorBirthMax - ((f_meteorBirthMax - f_meteorBirthMin) * MissionHandler.Instance.DifficultyRate);
		// The integer overload excludes the maximum, so the counter starts between 10 and 19.
		i_unityMeteorBirthCounter = UnityEngine.Random.Range(i_unityMeteorBirthMin, i_unityMeteorBirthMax);
		f_meteorBirthTimer = f_meteorBirthDelay;
		f_miniMeteorBirthTimer = f_miniMeteorBirthDelay;
		f_cometTimer = f_cometBirthTime;
		CreateBlackHole();
		CreateDoubleStar();
		CreateNeutronStar();
		CreateContainerShip();
	}
	
	private void Update() {
		// Looks the canvas up by name on each frame until it is found. It is then hidden and
		// pushed to local z 15 until GameStarted shows it.
		if(go_vectrosityStuff == null) {
			go_vectrosityStuff = GameObject.Find("VectorCanvas3D");
			if(go_vectrosityStuff != null) {
				go_vectrosityStuff.SetActive(false);
				go_vectrosityStuff.transform.localPosition = new Vector3(0f, 0f, 15f);
			}
		}
		if(Global.b_gamePaused || Tutorial.Instance.isTutorial) {
			return;
		}
		// Meteor spawning also waits for a rocket, because placement measures distance to it.
		if(i_meteors < i_currMaxMeteors && Rocket.Instance != null) {
			f_meteorBirthTimer -= Time.deltaTime;
			if(f_meteorBirthTimer < 0f) {
				GetMeteorType();
				f_meteorBirthTimer = f_meteorBirthDelay;
			}
		}
		
		// Mini meteors and comets are not limited by the meteor cap.
		f_miniMeteorBirthTimer -= Time.deltaTime;
		if(f_miniMeteorBirthTimer < 0f) {
			CreateMiniMeteors();
			f_miniMeteorBirthTimer = f_miniMeteorBirthDelay;
		}
		
		f_cometTimer -= Time.deltaTime;
		if(f_cometTimer < 0f) {
			CreateComet();
			f_cometTimer = f_cometBirthTime;
		}
	}
	
	private void GetMeteorType() {
		GameObject go_birthObject = go_meteorPrefab;
		// A roll from 0 to 999 picks the type from cumulative bands. With the default 100 for each
		// type, 0–99 is gold, 100–199 crystal, 200–299 magnetic, and the remaining 70% plain.
		int i_random = UnityEngine.Random.Range(0, 1000);
		
		if(i_random < i_goldMeteorChance) {
			go_birthObject = go_goldMeteorPrefab;
		}
		else if(i_random < i_goldMeteorChance + i_crystalMeteorChance) {
			go_birthObject = go_crystalMeteorPrefab;
		}
		else if(i_random < i_goldMeteorChance + i_crystalMeteorChance + i_magneticMeteorChance) {
			go_birthObject = go_magneticMeteorPrefab;
		}
		
		if(go_birthObject == go_meteorPrefab) {
			i_unityMeteorBirthCounter--;
			if(i_unityMeteorBirthCounter <= 0) {
				i_unityMeteorBirthCounter = UnityEngine.Random.Range(i_unityMeteorBirthMin, i_unityMeteorBirthMax);
				go_birthObject = go_unityMeteorPrefab;
			}
		}
		if(i_meteors < i_currMaxMeteors) {
			CreateMeteor(go_birthObject);
		}
	}
	
	private void CreateMeteor(GameObject ago_meteorPrefab) {
		go_tempObject = Instantiate(ago_meteorPrefab);
		go_tempObject.transform.position = GetMeteorPosition();
		go_tempObject.transform.parent = tr_orbitParents[UnityEngine.Random.Range(0, tr_orbitParents.Length)];
	}
	
	private Vector3 GetMeteorPosition() {
		Vector3 v_tempVector = GetRandomPosition();
		// Redraws until the point is at least 70 units from the rocket.
		while(DistanceToRocket(v_tempVector) < 70) {
			v_tempVector = GetRandomPosition();
		}
		return v_tempVector;
	}
	
	private Vector3 GetRandomPosition() {
		// Each axis gets a magnitude from the 50–220 span and a random sign, so points fall in a
		// square ring around the level offset.
		Vector3 v_tempVector = new Vector3(UnityEngine.Random.Range(220f, 50f), UnityEngine.Random.Range(220f, 50f), 0);
		v_tempVector.x *= UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1;
		v_tempVector.y *= UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1;
		v_tempVector += Global.v_levelOffset;
		return v_tempVector;
	}
	
	private float DistanceToRocket(Vector3 av_pos) {
		return Vector3.Distance(av_pos, Rocket.Instance.RocketTransform.position);
	}
	
	private void CreateMiniMeteors() {
		// z is −1 and the position is local to the stationary parent, placed on an edge at ±340.
		v_miniMeteorPos = new Vector3(0, 0, -1);
		int i_random = UnityEngine.Random.Range(0, 2);
		if(i_random == 0) {
			i_random = UnityEngine.Random.Range(0, 2);
			v_miniMeteorPos.x = i_random == 0 ? 340 : -340;
			v_miniMeteorPos.y = UnityEngine.Random.Range(-340f, 340f);
		}
		else {
			v_miniMeteorPos.x = UnityEngine.Random.Range(-340f, 340f);
			i_random = UnityEngine.Random.Range(0, 2);
			v_miniMeteorPos.y = i_random == 0 ? 340 : -340;
		}
		
		i_random = UnityEngine.Random.Range(0, 100);
		
		// With the default chance of 15, about 15% of spawns are a cluster of 20 to 29 meteors
		// scattered within ±10 units of the edge point.
		if(i_random < i_miniGroupChance) {
			i_random = UnityEngine.Random.Range(i_miniGroupMinSize, i_miniGroupMaxSize);
			
			for(int i = 0; i < i_random; i++) {
				go_tempObject = Instantiate(go_miniMeteorPrefab);
				go_tempObject.transform.parent = tr_stationaryParent;
				go_tempObject.transform.localPosition = v_miniMeteorPos + new Vector3(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f), 0f);
			}
		}
		else {
			go_tempObject = Instantiate(go_miniMeteorPrefab);
			go_tempObject.transform.parent = tr_stationaryParent;
			go_tempObject.transform.localPosition = v_miniMeteorPos;
		}
		
	}
	
	public void DestroyNearestMeteors(int ai_count, Vector3 av_myPos) {
		// When there are no more meteors than requested, every one is shot without sorting.
		if(l_meteors.Count <= ai_count) {
			for(int i = 0; i < l_meteors.Count; i++) {
				Meteor meteor = l_meteors[i].GetComponent<Meteor>();
				meteor.Shot();
				meteor.CallDestroyCoroutine();
				
			}
		}
		else {
			l_distances.Clear();
			for(int i = 0; i < l_meteors.Count; i++) {
				// Distances are measured to the rocket's current position, and the list is sorted
				// nearest first.
				float f_distance = Vector3.Distance(l_meteors[i].transform.position, Rocket.Instance.RocketTransform.position);
				l_distances.Add(new MeteorDistance(f_distance, l_meteors[i]));
			}
			
			l_distances.Sort(new MeteorDistanceComparer());
			
			for(int i = 0; i < Mathf.Min(ai_count, l_distances.Count); i++) {
				Meteor meteor = l_distances[i].tr_meteor.GetComponent<Meteor>();
				meteor.Shot();
				meteor.CallDestroyCoroutine();				
			}
			
		}
	}
	
	/// <summary>
	/// Returns the first meteor in list order that lies within the radius, not the nearest one.
	/// Gold and crystal meteors are skipped, and null is returned when none qualify.
	/// </summary>
	public Transform FindMeTarget(float af_radius, Vector3 av_position) {
		float f_distance = 0;
		MeteorType en_type;
		
		for(int i = 0; i < l_meteors.Count; i++) {
			en_type = l_meteors[i].GetComponent<Meteor>().en_type;
			if(en_type == MeteorType.Gold || en_type == MeteorType.Crystal) {
				continue;
			}
			f_distance = Vector3.Distance(av_position, l_meteors[i].position);
			if(f_distance < af_radius) {
				
				return l_meteors[i];
			}
		}
		return null;
	}
	
	public void PlaySound(LevelSound en_sound) {
		if(!Global.b_soundEnabled) {
			return;
		}
		// The enum value is used as an array index, so as_sounds must follow LevelSound's order.
		as_sounds[(int) en_sound].Play();
	}
	
	/// <summary>
	/// Four black holes, one per group of three spawn points, so the spawn array needs at least 12
	/// entries. The same layout is used for double and neutron stars.
	/// </summary>
	private void CreateBlackHole() {
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_blackHolePrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(0, 3, tr_blackHoleSpawnPoints);
		
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_blackHolePrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(3, 6, tr_blackHoleSpawnPoints);
		
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_blackHolePrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(6, 9, tr_blackHoleSpawnPoints);
		
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_blackHolePrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(9, 12, tr_blackHoleSpawnPoints);
	}
	
	private void CreateDoubleStar() {
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_doubleStarPrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(0, 3, tr_doubleStarSpawnPoints);
		
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_doubleStarPrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(3, 6, tr_doubleStarSpawnPoints);
		
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_doubleStarPrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(6, 9, tr_doubleStarSpawnPoints);
		
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_doubleStarPrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(9, 12, tr_doubleStarSpawnPoints);
	}
	
	private void CreateNeutronStar() {
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_neutronStarPrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(0, 3, tr_neutronStarSpawnPoints);
		
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_neutronStarPrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(3, 6, tr_neutronStarSpawnPoints);
		
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_neutronStarPrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(6, 9, tr_neutronStarSpawnPoints);
		
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_neutronStarPrefab);
		go_obstacle.transform.parent = tr_stationaryParent;
		SetObstaclePosition(9, 12, tr_neutronStarSpawnPoints);
	}
	
	/// <summary>
	/// Places the go_obstacle set by the caller, so it must be instantiated first. In the points
	/// from ai_min to ai_max − 1, one random point gets the obstacle and the others get a mine
	/// drawn from the first three variations. For example, with group 3–5 and i_rand 4, the
	/// obstacle goes to point 4 and mines go to points 3 and 5.
	/// </summary>
	private void SetObstaclePosition(int ai_min, int ai_max, Transform[] tr_positions) {
		i_rand = UnityEngine.Random.Range(ai_min, ai_max);
		for(int i = ai_min; i < ai_max; i++) {
			if(i == i_rand) {
				go_obstacle.transform.position = tr_positions[i].position;
				continue;
			}
			go_spaceMines = GameObject.Instantiate(GlobalParamsHolder.Instance.go_spaceMineVariations[UnityEngine.Random.Range(0, 3)], tr_positions[i].position, Quaternion.identity);
			go_spaceMines.transform.parent = tr_stationaryParent;
		}
	}
	
	private void CreateComet() {
		v_cometPos = Vector3.zero;
		v_cometTarget = Vector3.zero;
		int i_random = UnityEngine.Random.Range(0, 2);
		// Starts on a random edge of an 800-unit square and aims at the opposite edge. For
		// example, a start at x 400, y 150 gives a target of x −400, y 400 − 150 = 250.
		if(i_random == 0) {
			i_random = UnityEngine.Random.Range(0, 2);
			v_cometPos.x = i_random == 0 ? 400f : -400f;
			v_cometPos.y = UnityEngine.Random.Range(-400f, 400f);
			
			v_cometTarget.x = -v_cometPos.x;
			v_cometTarget.y = v_cometPos.y > 0f ? 400f - v_cometPos.y : -400f - v_cometPos.y;
		}
		else {
			v_cometPos.x = UnityEngine.Random.Range(-400f, 400f);
			i_random = UnityEngine.Random.Range(0, 2);
			v_cometPos.y = i_random == 0 ? 400f : -400f;
			
			v_cometTarget.x = v_cometPos.x > 0f ? 400f - v_cometPos.x : -400f - v_cometPos.x;
			v_cometTarget.y = -v_cometPos.y;
		}
		v_cometPos += Global.v_levelOffset;
		v_cometTarget += Global.v_levelOffset;
		go_obstacle = GameObject.Instantiate(GlobalParamsHolder.Instance.go_cometPrefab, v_cometPos, Quaternion.identity);
		go_obstacle.transform.parent = tr_stationaryParent;
		go_obstacle.GetComponent<Comet>().Target = v_cometTarget;
		
	}
	
	private void CreateContainerShip() {
		go_obstacle = Instantiate(GlobalParamsHolder.Instance.go_containerShipPrefab);
		go_obstacle.transform.parent = tr_orbitParents[UnityEngine.Random.Range(0, tr_orbitParents.Length)];
		// Placed 100 to 200 units left of a random orbit parent's origin, in that parent's local
		// space.
		go_obstacle.transform.localPosition = new Vector3(UnityEngine.Random.Range(-200f, -100f), 0f, 0f);
	}
	
}
