using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time, each from a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
	protected SceneTest()
	{
		Host.Reset();
		Debug.logging = false;
		Utils.DestroyUtils();
		PlayerHud.laiaMode = false;
		Config.animacionBotones = Config.RECORD_MODE = Config.UNLOCK_ALL_LEVELS = Config.DEBUG = false;
	}
}
