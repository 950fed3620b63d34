/*
 * Holds a single static flag recording whether gameplay has started.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameCallBackFlag
{
    /// <summary>
    /// Shared by all code through the class; it starts false.
    /// </summary>
    public static bool gamePlayStarted = false;
}
