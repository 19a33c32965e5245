/*
 * Gives a class one lazily created shared instance through ShareInstance, built with Activator on
 * first access.
 */
using UnityEngine;
using System;

public class Singleton<T> where T : class, new()
{

    private static T _instance;

    /// <summary>
    /// _instance is still null while ShareInstance builds the object, so Initialize runs;
    /// constructing another one after that only logs an error and skips Initialize.
    /// </summary>
    public Singleton()
    {
        if (Singleton<T>._instance != null)
        {
            Debug.Log("Singleton Error!!!");
        }
        else
        {
            Initialize();
        }
    }

    /// <summary>
    /// 不使用单件的判断，直接通过动态创建的方式实例化。
    /// </summary>
    public static T ShareInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Activator.CreateInstance<T>();
            }
            return _instance;
        }
    }

    protected virtual void Initialize()
    {

    }
}
