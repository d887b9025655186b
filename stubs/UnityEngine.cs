// Unity 引擎的替身，只有本项目用到的成员；MonoBehaviour.Step 推进一帧
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine;

public class GameObject
{
    public string name;
    internal List<MonoBehaviour> components = new List<MonoBehaviour>();

    public GameObject(string name)
    {
        this.name = name;
    }

    public T AddComponent<T>() where T : MonoBehaviour, new()
    {
        T c = new T { gameObject = this };
        components.Add(c);
        c.Send("Awake");
        MonoBehaviour.starting.Add(c);
        return c;
    }

    public void SetActive(bool value)
    {
        // Only prints; unlike Unity, the object's active state does not change.
        Console.WriteLine(name + (value ? " shown" : " hidden"));
    }
}

public class MonoBehaviour
{
    public GameObject gameObject;
    internal static List<MonoBehaviour> starting = new List<MonoBehaviour>();
    static List<Coroutine> running = new List<Coroutine>();
    static float time;

    internal void Send(string message)
    {
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public T GetComponent<T>() where T : MonoBehaviour
    {
        return gameObject.components.Find(c => c is T) as T;
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine c = new Coroutine { routine = routine };
        running.Add(c);
        Next(c);
        return c;
    }

    public void StopCoroutine(Coroutine c)
    {
        running.Remove(c);
    }

    static void Next(Coroutine c)
    {
        if (!c.routine.MoveNext())
            running.Remove(c);
        c.wakeAt = time + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
    }

    // 新组件先 Start，再推进等待已到的协程
    public static void Step(float seconds)
    {
        time += seconds;
        List<MonoBehaviour> toStart = starting;
        starting = new List<MonoBehaviour>();
        toStart.ForEach(b => b.Send("Start"));
        foreach (Coroutine c in running.ToArray())
            if (c.wakeAt <= time && running.Contains(c))
                Next(c);
    }
}

public class Coroutine
{
    internal IEnumerator routine;
    internal float wakeAt;
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public static class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

// 每个键存成 PlayerPrefs 目录下的一个文件
public static class PlayerPrefs
{
    public static string GetString(string key, string defaultValue)
    {
        return File.Exists("PlayerPrefs/" + key) ? File.ReadAllText("PlayerPrefs/" + key) : defaultValue;
    }

    public static void SetString(string key, string value)
    {
        Directory.CreateDirectory("PlayerPrefs");
        File.WriteAllText("PlayerPrefs/" + key, value);
    }

    /// <summary>
    /// Empty, since SetString writes files at once; Unity's Save writes pending prefs to disk.
    /// </summary>
    public static void Save()
    {
    }
}

// 安卓原生广告插件不在此处，只打印调用
public class AndroidJavaObject
{
    /// <summary>
    /// Ignores its arguments; Unity's constructor creates a Java object of that class.
    /// </summary>
    public AndroidJavaObject(string className, params object[] args)
    {
    }

    public void Call(string methodName, params object[] args)
    {
        // Prints the call instead of invoking the Java method as Unity does.
        Console.WriteLine("Android " + methodName + " " + string.Join(" ", args));
    }
}
