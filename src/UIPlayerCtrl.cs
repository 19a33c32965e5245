/*
 * Drives a character model shown in the menus. The factory loads New/Player/<name>/<name>UI,
 * stores the layer name and moves every child onto that layer. Each frame, SpecialIdle measures
 * how long the base layer has stayed in Idle and fires the Joke trigger when the wait runs out,
 * then picks a new random wait. Idle and Run change the animation and the smoke and restart that
 * timer. The Pig*ShowUpEvent methods toggle objects, particle emission and materials for each
 * variant's ShowUp sequence, and the finished event fades the main menu mask.
 */
using UnityEngine;

public class UIPlayerCtrl : MonoBehaviour
{
    private string layer;

	public Animator animator;

	private AnimatorStateInfo stateInfo;

	public GameObject smoke;

	private float idleStartTime;

	/// <summary>
	/// Seconds of unbroken Idle before Joke fires: 5 the first time, then a random value from 2 to
	/// 4.
	/// </summary>
	private float idleTotalTime = 5f;

    #region Pig1_UI

	public ParticleSystem[] pig1Par1;

	public GameObject pig1Par2;

    #endregion

    #region Pig2_UI

	public GameObject pig2Par1;

	public GameObject pig2Par2;

    #endregion

    #region Pig3_UI

	public ParticleSystem[] pig3Par1;

	public ParticleSystem[] pig3Par2;
	
	public GameObject pig3Ground;

    #endregion

    #region Pig4_UI

	public GameObject pig4Par1;
	
	public GameObject pig4Par2;

    #endregion

    #region Pig5_UI

	public GameObject pig5Par1;

	public ParticleSystem[] pig5Par2;

    #endregion

    #region Pig6_UI

	public GameObject pig6Par1;

	public GameObject pig6Par2;
	
	public GameObject pig6Par3;

    #endregion

    #region Pig7_UI

	public GameObject pig7Par1;

	public GameObject pig7Par2;

	public ParticleSystem[] pig7Par3;

    #endregion

    #region Pig8_UI

	public Material pig8Mat;

	public SkinnedMeshRenderer[] pig8Smr;

	public GameObject pig8Par1;

	public GameObject[] pig8Par2;

    #endregion

    public static UIPlayerCtrl ShowUIPlayer(GameObject parent, string name, string layer = "3DUI")
	{
        GameObject obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("New/Player/" + name + "/" + name + "UI"));
        obj.name = name;
        UIPlayerCtrl uiPlayerCtrl = obj.GetComponent<UIPlayerCtrl>();
        uiPlayerCtrl.layer = layer;
        uiPlayerCtrl.Init();
        return uiPlayerCtrl;
    }

    private void Init()
	{
		animator = GetComponent<Animator>();
		smoke.SetActive(false);
		// The layer name defaults to "3DUI" and is set on this object's children through
		// NGUITools.
		NGUITools.SetChildLayer(transform, LayerMask.NameToLayer(layer));
	}
	
	private void Update()
	{
		SpecialIdle();
	}

	private void SpecialIdle()
	{
		stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		if (stateInfo.IsName("Idle"))
		{
			// idleStartTime 0 means the timer is not running, so the first Idle frame records
			// Time.time.
			if (idleStartTime == 0)
			{
				idleStartTime = Time.time;
			}
			// With a start of 10.0 and a wait of 5, the trigger fires at Time.time 15.0 and the
			// timer clears.
			if (Time.time - idleStartTime >= idleTotalTime)
			{
				smoke.SetActive(false);
				animator.SetTrigger("Joke");
				idleTotalTime = UnityEngine.Random.Range(2f, 4f);
				idleStartTime = 0;
			}
		}
		else
		{
			// Any non-Idle state, including Joke itself, clears the timer, so each wait counts
			// from the next return to Idle.
			idleStartTime = 0;
		}
	}

	public void Idle()
	{
		smoke.SetActive(false);
		animator.SetTrigger("Idle");
		idleStartTime = 0;
	}

	public void Run()
	{
		smoke.SetActive(true);
		// Run sets a bool, not a trigger, and nothing in this class sets it back to false.
		animator.SetBool("Run", true);
		idleStartTime = 0;
	}

	public void RunCallBack()
	{
	}

    #region UI_ShowUpEvent

	public void ShowUp()
	{
		animator.SetTrigger("ShowUp");
	}

    public void Pig1ShowUpEvent1()
    {
		foreach (ParticleSystem par1 in pig1Par1)
		{
			par1.gameObject.SetActive(true);
		}
    }

    /// <summary>
    /// Disabling emission stops new particles while the systems stay active, so particles already
    /// emitted can finish.
    /// </summary>
    public void Pig1ShowUpEvent2()
    {
		foreach (ParticleSystem par1 in pig1Par1)
		{
			ParticleSystem.EmissionModule emissionModule = par1.emission;
			emissionModule.enabled = false;
		}
    }

    public void Pig1ShowUpEvent3()
    {
		pig1Par2.SetActive(true);
    }

	
    public void Pig2ShowUpEvent1()
    {
		pig2Par1.SetActive(false);
    }

    public void Pig2ShowUpEvent2()
    {
		pig2Par2.SetActive(true);
    }
	
    public void Pig3ShowUpEvent1()
    {
		foreach (ParticleSystem par1 in pig3Par1)
		{
			ParticleSystem.EmissionModule emissionModule = par1.emission;
			emissionModule.enabled = true;
		}
    }

    /// <summary>
    /// Hands emission from the first particle group to the second and shows the ground object until
    /// event 3.
    /// </summary>
    public void Pig3ShowUpEvent2()
    {
		foreach (ParticleSystem par1 in pig3Par1)
		{
			ParticleSystem.EmissionModule emissionModule = par1.emission;
			emissionModule.enabled = false;
		}
		foreach (ParticleSystem par2 in pig3Par2)
		{
			ParticleSystem.EmissionModule emissionModule = par2.emission;
			emissionModule.enabled = true;
		}
		pig3Ground.SetActive(true);
    }

    public void Pig3ShowUpEvent3()
    {
		foreach (ParticleSystem par2 in pig3Par2)
		{
			ParticleSystem.EmissionModule emissionModule = par2.emission;
			emissionModule.enabled = false;
		}
		pig3Ground.SetActive(false);
    }

    public void Pig4ShowUpEvent1()
    {
		pig4Par1.SetActive(true);
    }

    public void Pig4ShowUpEvent2()
    {
		pig4Par1.SetActive(false);
		pig4Par2.SetActive(true);
    }

    public void Pig5ShowUpEvent1()
    {
		pig5Par1.SetActive(true);
    }

    public void Pig5ShowUpEvent2()
    {
		foreach (ParticleSystem par in pig5Par2)
		{
			ParticleSystem.EmissionModule emissionModule = par.emission;
			emissionModule.enabled = false;
		}
    }

    public void Pig6ShowUpEvent1()
    {
		pig6Par1.SetActive(false);
    }

    public void Pig6ShowUpEvent2()
    {
		pig6Par2.SetActive(true);
    }

    public void Pig6ShowUpEvent3()
    {
		pig6Par3.SetActive(true);
    }

    public void Pig7ShowUpEvent1()
    {
		pig7Par1.SetActive(false);
		pig7Par2.SetActive(true);
		foreach (ParticleSystem par in pig7Par3)
		{
			ParticleSystem.EmissionModule emissionModule = par.emission;
			emissionModule.enabled = true;
		}
    }

    public void Pig7ShowUpEvent2()
    {
		foreach (ParticleSystem par in pig7Par3)
		{
			ParticleSystem.EmissionModule emissionModule = par.emission;
			emissionModule.enabled = false;
		}
    }

    public void Pig8ShowUpEvent1()
    {
		foreach (SkinnedMeshRenderer smr in pig8Smr)
		{
			smr.material = pig8Mat;
		}
		pig8Par1.SetActive(true);
    }

    /// <summary>
    /// index picks which object in pig8Par2 to show and must be inside that array.
    /// </summary>
    public void Pig8ShowUpEvent2(int index)
    {
		pig8Par2[index].SetActive(true);
    }
	
	public void PigShowUpFinishedEvent()
    {
		// Needs MainMenuUIManager.instance to be set when the show-up sequence ends.
		MainMenuUIManager.instance.MaskFadeOut();
    }
    #endregion
}
