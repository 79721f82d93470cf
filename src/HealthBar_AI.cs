/*
 * Drives a UI slider that shows an enemy's remaining health, read either from a DamageManager on
 * the parent (intact parts, or remaining damage when deforming) or from a VoxelDamageManager
 * (chunks not yet destroyed). Start picks the source, and a delayed coroutine sets the slider's
 * range. Update then refreshes the value each frame while the game runs, and on death notifies the
 * matching manager and deactivates this object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HealthBar_AI : MonoBehaviour {

	public DamageManager ai;
	public VoxelDamageManager vdm;
	public Slider aislider; // AI health bar
	public bool isVoxel = true;
	public bool useDeform;
	public int totalAIParts;
	public bool isDead;
	private bool showedSmoke;

	void Start ()
	{
		if(isVoxel != true){
			ai = transform.parent.GetComponent<DamageManager>();
			useDeform = ai.useDeform;
			StartCoroutine(PrepareAI());
		}
		if(isVoxel == true)
		{
			StartCoroutine(PrepareVoxel());
		}
		isDead = false;
	}

	IEnumerator PrepareAI()
	{
		yield return new WaitForSeconds(0.3f);

		totalAIParts = ai.totalParts;

		if(useDeform != true)
		{ // logic for NOT deform
			aislider.maxValue = totalAIParts;
			aislider.value = totalAIParts;
		}

		if(useDeform == true)
		{ // logic for deform
			aislider.maxValue = ai.maxDamage;
			aislider.value = ai.maxDamage;
		}
	}

	IEnumerator PrepareVoxel()
	{
		yield return new WaitForSeconds(1f);
		// Adds this enemy's totalHP to the shared activeChunks count on the voxel manager.
		vdm.activeChunks = vdm.activeChunks+vdm.totalHP;
		aislider.maxValue = vdm.totalHP;
		aislider.value = vdm.totalHP;
	}

	void Update ()
	{
		if(GameManager.I.inGame == true)
		{
			if(isVoxel != true)
			{
				if(ai.isDead != true)
				{
					if(useDeform != true)
					{ // logic for NOT deform
						// For example, 10 parts with 3 detached shows 7.
						aislider.value = totalAIParts-ai.detachedParts;
					}
					if(useDeform == true)
					{ // logic for deform
						aislider.value = (ai.maxDamage-ai.currentDamage);
					}
				}
				
				if(ai.isDead)
				{
					Debug.Log("AI DIED???");
					SimulatorManager.I.gameObject.GetComponent<ArenaEndlessManager>().AI_Died(ai.gameObject);
					gameObject.SetActive(false);
				}
			}

			if(isVoxel == true)
			{
				aislider.value = (vdm.totalHP-vdm.destroyedChunks);

				// Clamps negative results to zero before reporting death.
				if(aislider.value <= 0)
				{
					aislider.value = 0;
					vdm.AIisDead();
					gameObject.SetActive(false);
				}
			}
		}
	}
}
