/*
 * Exposes prefabs assigned in the inspector through a static Instance set in Awake, so other
 * components can instantiate rockets, mines, lasers, score texts, stellar objects and indicators
 * without their own references.
 */
using UnityEngine;

public class GlobalParamsHolder : MonoBehaviour 
{
    internal static GlobalParamsHolder Instance;

    public GameObject[] go_rocketPrefabs;
    public GameObject go_escapePodPrefab, go_spaceMinePrefab;
    public GameObject[] go_laserPrefab;
    public GameObject go_meteorFractionPrefab, go_flyingScore_Gold, go_flyingScore_Gem;
	public GameObject go_powerupPrefab;
	public GameObject go_blackHolePrefab, go_doubleStarPrefab, go_neutronStarPrefab;
	public GameObject go_cometPrefab;
	public GameObject go_containerShipPrefab;
    public GameObject go_indicatorPrefab;

    public GameObject[] go_spaceMineVariations;

    void Awake()
    {
        Instance = this;
    }
}
