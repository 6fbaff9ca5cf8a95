using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene: the engine stand-in's state and the game's statics are
/// reset, as a fresh start of the game would have them.
/// </summary>
public abstract class TestBase
{
    protected TestBase()
    {
        Host.Reset();
        foreach (Type type in typeof(GameControl).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition || type.IsDefined(typeof(CompilerGeneratedAttribute)))
                continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        BoostState.albaR = 1;
        BoostState.firstAttackForce = 1;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.isEditor = true;
    }

    /// <summary>
    /// The example's scene, as the program builds it, and its first frame.
    /// </summary>
    protected static void BuildScene()
    {
        Scene.Build();
        Host.Frame();
    }

    /// <summary>
    /// The text of the Text at path.
    /// </summary>
    protected static string Text(string path)
    {
        return Host.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// The name of the background BGControl shows.
    /// </summary>
    protected static string Background()
    {
        return BGControl.Instance.parentObj.Cast<Transform>().Single(t => t.gameObject.activeSelf).name;
    }
}
