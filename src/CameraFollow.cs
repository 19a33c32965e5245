/*
 * Drives the game camera on each physics step while a player exists and the game state is S_Play,
 * picking one follow mode per step in a fixed priority order. Position is smoothed through cached
 * x and y fields and SmoothDamp velocities, so outside position changes should go through
 * SetCameraPos to keep those caches in step. A separate shake root gets a random offset while a
 * shake is running. The cameras array is eased sideways on each step according to the focus flag.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private static CameraFollow _instance = null;
    public static CameraFollow Instance
    {
        get
        {
            return _instance;
        }
    }

    private GameObject m_Target;
    private Vector3 m_CurrentVector;
    private float m_CurrentX;
    private float m_CurrentY;

    public bool needSmoothFollow;
    public bool needSmoothFollowByVictory;
    public bool needSmoothFollowByBoss;
    public bool needSmoothFollowToBossCameraPos;
    public bool needSmoothFollowByGuide;
    public bool isBossTime;

    public float curCameraHeight;
    private float x;
    private float y;
    private float tempY;
    private float z;

    public Transform coinPos;
    public Transform puzzlePos;
    public Transform collectionPos;

    #region 震动
    [SerializeField]
    private Transform shakeRoot;
    private bool isShake = false;
    private float shakeFactor;
    private Vector3 tempShakeFactor;
    private float shakeTime;
    private float tempShakeTime;
    #endregion

    public Camera[] cameras;
    private bool isFocus = false;

    [SerializeField]
    private float leftDisableFollowDistance = 10;
    [SerializeField]
    private float rightDisableFollowDistance = 10;

    void Start()
    {
        // The static instance is only set here, so Instance is null until this component's Start
        // has run.
        _instance = this;
        curCameraHeight = 0;
        isShake = false;

        #region 限制主玩家摄像机位置
        // Outside the Story and DiamondChallenge modes, the first two children of the first child
        // are moved to local (0, 1, -6); those two modes keep their scene positions.
        if (LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_Story || LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_DiamondChallenge)
        {
            // do nothing
        }
        else
        {
            transform.GetChild(0).GetChild(0).localPosition = new Vector3(0, 1, -6);
            transform.GetChild(0).GetChild(1).localPosition = new Vector3(0, 1, -6);
        }
        #endregion
    }

    void FixedUpdate()
    {
        if (PlayerController.curPlayer != null && LevelManager.Instance.GameState == Game_State_Enum.S_Play)
        {
            // ForceMoving only eases y toward the player with a 0.2 second smooth time; x and z
            // keep whatever was set elsewhere.
            if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving)
            {
                y = Mathf.SmoothDamp(y, PlayerController.curPlayer.transform.position.y, ref m_CurrentY, 0.2f);
                transform.position = new Vector3(transform.position.x, y, transform.position.z);
            }
            else
            {
                // Boss camera and boss time both return early, so neither the shake nor the camera
                // side offset below is updated in those steps.
                if (this.needSmoothFollowToBossCameraPos)
                {
                    Vector3 temp_target_pos = LevelManager.Instance.sceneManager.bossCameraPos.position;
                    transform.position = Vector3.SmoothDamp(transform.position, temp_target_pos, ref m_CurrentVector, 0.5f);
                    return;
                }
                else if (this.isBossTime)
                {
                    return;
                }
                else
                {
                    m_Target = PlayerController.curPlayer.gameObject;

                    // The follow flags are checked in order and only the first one that is set
                    // applies; all of these modes share m_CurrentVector as their SmoothDamp
                    // velocity.
                    if (needSmoothFollow)
                    {
                        Vector3 temp_target_pos = Vector3.zero;
                        // Near the left bound the target x is held at the bound plus
                        // leftDisableFollowDistance. With the bound at 0 and a distance of 10, a
                        // player at x 4 gives a target of 10 and a player at x 15 gives 15. The
                        // target y is always 0.
                        if (Mathf.Abs(LevelManager.Instance.sceneManager.leftBound.position.x - m_Target.transform.position.x) <= this.leftDisableFollowDistance)
                        {
                            temp_target_pos = new Vector3(LevelManager.Instance.sceneManager.leftBound.position.x + leftDisableFollowDistance, 0f, this.transform.position.z);
                        }
                        else
                        {
                            temp_target_pos = new Vector3(m_Target.transform.position.x, 0f, this.transform.position.z);
                        }
                        transform.position = Vector3.SmoothDamp(transform.position, temp_target_pos, ref m_CurrentVector, 0.2f);
                    }
                    else if (needSmoothFollowByVictory)
                    {
                        // Victory, boss and guide modes aim one unit below their target with a
                        // slower 0.5 second smooth time.
                        Vector3 temp_target_pos = LevelManager.Instance.sceneManager.escape.transform.position + Vector3.up * -1;
                        transform.position = Vector3.SmoothDamp(transform.position, temp_target_pos, ref m_CurrentVector, 0.5f);
                    }
                    else if (needSmoothFollowByBoss)
                    {
                        Vector3 temp_target_pos = LevelManager.Instance.boss.transform.position + Vector3.up * -1;
                        transform.position = Vector3.SmoothDamp(transform.position, temp_target_pos, ref m_CurrentVector, 0.5f);
                    }
                    else if (needSmoothFollowByGuide)
                    {
                        Vector3 temp_target_pos = LevelManager.Instance.guideObjectPos.position + Vector3.up * -1;
                        transform.position = Vector3.SmoothDamp(transform.position, temp_target_pos, ref m_CurrentVector, 0.5f);
                    }
                    else
                    {
                        // x is frozen at the current position in force battles, in
                        // DiamondChallenge, in the vertical game types, or when the player is
                        // within the disable distance of either bound; otherwise the cached x
                        // eases toward the player.
                        if (ForceBattleTrigger.isForceBattle || LevelManager.Instance.MPlayMode == PLAY_MODE_ENUM.Play_Mode_DiamondChallenge || LevelManager.Instance.GameType == Game_Type_Enum.Vertical || LevelManager.Instance.GameType == Game_Type_Enum.VerticalBoss)
                        {
                            x = transform.position.x;
                        }
                        else if (Mathf.Abs(LevelManager.Instance.sceneManager.leftBound.position.x - m_Target.transform.position.x) <= this.leftDisableFollowDistance || Mathf.Abs(LevelManager.Instance.sceneManager.rightBound.position.x - m_Target.transform.position.x) <= this.rightDisableFollowDistance)
                        {
                            x = transform.position.x;
                        }
                        else
                        {
                            x = Mathf.SmoothDamp(x, m_Target.transform.position.x, ref m_CurrentX, 0.2f);
                        }

                        // curCameraHeight picks the height: 9999 makes y ease toward the player's
                        // y, 100000000 snaps y straight to it, and any other value is a fixed
                        // height that y eases toward.
                        if (curCameraHeight == 9999f)
                            tempY = m_Target.transform.position.y;
                        else
                            tempY = curCameraHeight;

                        if (curCameraHeight == 100000000f)
                            y = m_Target.transform.position.y;
                        else
                            y = Mathf.SmoothDamp(y, tempY, ref m_CurrentY, 0.2f);


                        z = transform.position.z;
                        transform.position = new Vector3(x, y, z);
                    }
                }
            }

            #region 震动
            if (isShake)
            {

                // Time.deltaTime inside FixedUpdate is the fixed step, so the shake lasts about
                // its given seconds. Each step draws a new offset of at most shakeFactor with z
                // flattened to 0, and the root returns to zero when the time runs out.
                if (tempShakeTime > 0)
                {
                    tempShakeFactor = Vector3.zero;
                    tempShakeTime -= Time.deltaTime;
                    if (tempShakeTime <= 0)
                    {
                        shakeRoot.localPosition = Vector3.zero;
                        isShake = false;
                    }
                    else
                    {
                        tempShakeFactor = Random.insideUnitSphere * shakeFactor;
                        tempShakeFactor.z = 0;
                        shakeRoot.localPosition = tempShakeFactor;
                    }
                }
            }
            else
            {
                shakeRoot.localPosition = Vector3.zero;
            }
            #endregion
            // Each camera's local x is eased toward 0 when focused or toward 1.5 otherwise, at ten
            // times the step; its local y and z are forced to 0.8 and -6.
            if (isFocus)
            {
                foreach (var item in cameras)
                {
                    float newValue = Mathf.Lerp(item.transform.localPosition.x, 0, Time.deltaTime * 10);
                    item.transform.localPosition = new Vector3(newValue, 0.8f, -6);
                }
            }
            else
            {
                foreach (var item in cameras)
                {
                    float newValue = Mathf.Lerp(item.transform.localPosition.x, 1.5f, Time.deltaTime * 10);
                    item.transform.localPosition = new Vector3(newValue, 0.8f, -6);
                }
            }
        }
    }

    public void SetCameraPos(Vector3 position)
    {
        // For these types the cached y is synced, so the next step smooths from the new height
        // instead of pulling back; the cached x is only synced by the parameterless overload.
        if (LevelManager.Instance.GameType == Game_Type_Enum.ForceMoving || LevelManager.Instance.GameType == Game_Type_Enum.Vertical || LevelManager.Instance.GameType == Game_Type_Enum.VerticalBoss)
        {
            y = position.y;
        }
        transform.position = position;
    }

    public void SetCameraPos()
    {
        x = transform.position.x;
    }

    /// <summary>
    /// time is in seconds and _shakeFactor is the largest offset radius; a new call restarts the
    /// countdown.
    /// </summary>
    public void StartShake(float time, float _shakeFactor)
    {
        isShake = true;
        shakeTime = time;
        tempShakeTime = shakeTime;
        shakeFactor = _shakeFactor;
    }
    public void StopShake()
    {
        isShake = false;
    }
    /// <summary>
    /// BOSS亡语出现的时候，关闭所有摄像机
    /// </summary>
    public void DisableAllCameras()
    {
        foreach (var item in cameras)
        {
            item.enabled = false;
        }
    }
    /// <summary>
    /// 特效播放的时候,就只让各种特效相机参与
    /// </summary>
    public void EffectCameraControl(bool state)
    {
        // Only the second camera in the array is toggled, so cameras needs at least two entries.
        cameras[1].enabled = state;
    }

    public void StartFocus()
    {
    }
    public void StopFocus()
    {
        isFocus = false;
    }
}
