/*
 * Replaces a unit's plain removal on death with a dissolve effect. Before death it sets
 * destroyOnDeath false. After death it switches off the unit's behaviours and gives its renderers
 * a dissolve shader, whose amount rises until the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using WelreNo;
using WelreNo.FSM;

[RequireComponent(typeof(Unit))]
public class AnimationOnDeath : MonoBehaviour
{
	[CustomSettingFlags(CustomSetting.State)]
	public int untargetable;
	
	public Shader dissolveShader;
	public Texture2D clouds;
	
	Renderer[] renderers;
	
	static int counter = 0;
	
	void Start()
	{
		GetComponent<Unit>().hooks.onPreDeathDelegate += OnPreDeath;
		GetComponent<Unit>().hooks.onPostDeathDelegate += OnPostDeath;
		
		renderers = GetComponentsInChildren<Renderer>();
	}
	
	void OnDestroy()
	{
		GetComponent<Unit>().hooks.onPreDeathDelegate -= OnPreDeath;
		GetComponent<Unit>().hooks.onPostDeathDelegate -= OnPostDeath;
	}
	
	void OnPreDeath(Unit u)
	{
		u.destroyOnDeath = false;
	}
	
	void OnPostDeath(Unit u)
	{
		// The object must be active for the coroutine started below to run.
		u.gameObject.SetActive(true);
		
		if(u.animator != null)
		{
			u.animator.animation.Play("Death");
		}
		
		// The untargetable state flags are added, and the logic components below are disabled, so
		// the corpse stops acting while it dissolves.
		u.AddStates(untargetable);
		
		StateMachine sm = u.GetComponent<StateMachine>();
		
		if(sm != null)
		{
			sm.enabled = false;
		}
		
		u.metaData.enabled = false;
		
		u.moveHandler.Stop();
		u.moveHandler.enabled = false;
		
		u.defendHandler.enabled = false;
		
		foreach(AttackHandler a in u.attackHandlers)
		{
			a.enabled = false;
		}
		
		u.enabled = false;
		
		this.enabled = true;
		
		StartCoroutine(DeathAnimation(u));
	}
	
	IEnumerator DeathAnimation(Unit u)
	{
		float time = 0f;
		
		counter++;
		
		foreach(Renderer r in renderers)
		{
			r.material.shader = dissolveShader;
			
			r.material.SetColor("_Color", Color.blue);
			r.material.SetFloat("_Shininess", 1f);
			r.material.SetFloat("_Tile", 3f);
			
			r.material.SetColor("_DissColor", Color.black);
			r.material.SetTexture("_DissolveSrc", clouds);
			r.material.SetTexture("_DissolveSrcBump", clouds);
		}
		
		while(time < 0.7f)
		{
			foreach(Renderer r in renderers)
			{
				r.material.SetFloat("_Amount", time);
			}
			
			yield return new WaitForSeconds(0.1f);
			
			// The static counter holds how many dissolves run at once and speeds each step. One
			// alone steps by log2(2) × 0.025 = 0.025 per 0.1 s, taking about 2.8 s to reach 0.7;
			// with three running, log2(4) = 2 halves that time.
			time += 0.025f * Mathf.Log(counter + 1, 2);
		}
		
		Destroy(u.gameObject);
		// The materials made for the dissolve go with it.
		foreach(Renderer r in renderers)
		{
			Destroy(r.material);
		}
		
		counter--;
	}
}
