/*
 * Static helpers that forward level begin, complete and fail events, panel changes and reward
 * amounts to Analytics, and that store the device identifier in macAddress.
 */
using UnityEngine;

public class DataRecorder : MonoBehaviour
{
    public static string macAddress = string.Empty;

    /// <summary>
    /// 获取设备唯一标识
    /// </summary>
    public static void GetDeviceMacAddress()
    {
        macAddress = SystemInfo.deviceUniqueIdentifier;
    }

    public static void SetAccount()
    {
        // Only stores the device identifier; nothing else is set up here.
        GetDeviceMacAddress();
    }

    /// <summary>
    /// 进入关卡
    /// </summary>
    public static void OnBegin(int level)
    {
        Analytics.LevelBegin(level);
    }

    /// <summary>
    /// 关卡完成
    /// </summary>
    public static void OnComplete(int level)
    {
        Analytics.LevelComplete(level);
    }

    /// <summary>
    /// 关卡失败
    /// </summary>
    public static void OnFailed(int level)
    {
        Analytics.LevelFail(level);
    }

    /// <summary>
    /// 各个界面，页签之间的跳转
    /// </summary>
    public static void OnEvent(string panel)
    {
        Analytics.Event(panel);
    }

    /// <summary>
    /// 现金统计
    /// </summary>
    public static void OnReward(int num)
    {
        Analytics.Reward(num);
    }
}
