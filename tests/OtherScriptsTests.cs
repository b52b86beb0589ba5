/*
 * Tests several scene scripts by loading the level through the base class, finding the component
 * under test, then either calling its methods directly or advancing engine frames and checking the
 * state that results. Event listeners, colour arrays and the animator's recorded values are read
 * back after each step, so each test checks both which calls happened and in what order.
 * Orientation checks convert the engine's rotation and vectors to System.Numerics and compare
 * directions by dot product: a value near 1 means facing the target and near -1 means facing away.
 */
using UnityEngine;
using Xunit;
using N = System.Numerics;

public class OtherScriptsTests : SceneTest
{
	static N.Vector3 Forward(Transform transform)
	{
		Quaternion q = transform.rotation;
		// The facing direction is unit Z rotated by the transform's rotation. The components are
		// copied in x, y, z, w order, which both quaternion types share.
		return N.Vector3.Transform(N.Vector3.UnitZ, new N.Quaternion(q.x, q.y, q.z, q.w));
	}

	/// <summary>
	/// A zero vector would normalize to NaN, so the offsets passed in must be nonzero.
	/// </summary>
	static N.Vector3 Direction(Vector3 v) { return N.Vector3.Normalize(new N.Vector3(v.x, v.y, v.z)); }

	[Fact]
	public void Lift_FiresTheEventAndTogglesIsUp()
	{
		Level();
		Lift lift = Engine.Find<Lift>();
		// Appending each event's name records the order and number of calls in a single value.
		string fired = "";
		lift.LiftUp.AddListener(() => fired += "up ");
		lift.LiftDown.AddListener(() => fired += "down ");
		lift.LiftButton();
		// The first press is expected to fire only LiftDown and leave IsUp true. The second press
		// fires LiftUp and clears IsUp.
		Assert.Equal(("down ", true), (fired, lift.IsUp));
		lift.LiftButton();
		Assert.Equal(("down up ", false), (fired, lift.IsUp));
	}

	[Fact]
	public void HudPriority_MarksOneRed_OutsideTheArrayAllWhite()
	{
		Level();
		bl_Hud[] huds = Engine.Find<hudSystemManager>().blHuds;
		Engine.Find<hudSystemManager>().updateHudsPriority(1);
		Assert.Equal(new[] { Color.white, Color.red, Color.white }, System.Array.ConvertAll(huds, h => h.HudInfo.m_Color));
		// Index 3 is past the end of the three HUDs, so none is marked red.
		Engine.Find<hudSystemManager>().updateHudsPriority(3);
		Assert.Equal(new[] { Color.white, Color.white, Color.white }, System.Array.ConvertAll(huds, h => h.HudInfo.m_Color));
	}

	[Fact]
	public void HudDegrade_WalksDownToAnActivatedHud_AndStopsAtIndexZero()
	{
		Level();
		hudSystemManager manager = Engine.Find<hudSystemManager>();
		bl_Hud[] huds = manager.blHuds;
		// With HUDs 1 and 2 deactivated, degrading from 3 has to walk down past both of them to
		// reach index 0.
		huds[1].iAmActivated = huds[2].iAmActivated = false;
		manager.degrageHudsPriority(3);
		Assert.Equal(new[] { Color.red, Color.white, Color.white }, System.Array.ConvertAll(huds, h => h.HudInfo.m_Color));
		Assert.Equal(1, bl_Hud.priorityValueStatic);
		huds[0].iAmActivated = false;
		// Now that index 0 is also inactive, degrading stops at index zero and the colours from
		// the previous step stay as they were.
		manager.degrageHudsPriority(2);
		Assert.Equal(new[] { Color.red, Color.white, Color.white }, System.Array.ConvertAll(huds, h => h.HudInfo.m_Color));
	}

	[Fact]
	public void LookAtTarget_TurnsSmoothlyByYaw_OrLooksAtOrAway()
	{
		Level();
		lookAtTarget marker = Engine.Find<lookAtTarget>();
		Vector3 toCamera = Obj("Camera").transform.position - marker.transform.position;
		// The offset is flattened because smooth mode turns only by yaw, which the Y check below
		// relies on.
		toCamera.y = 0;
		Engine.Frame(0.1f);
		Assert.Equal(0, Forward(marker.transform).Y, 4);
		// One 0.1 s frame turns the marker only part of the way toward the camera.
		Assert.InRange(N.Vector3.Dot(Forward(marker.transform), Direction(toCamera)), -0.9f, 0.999f);
		Run(5);
		Assert.True(N.Vector3.Dot(Forward(marker.transform), Direction(toCamera)) > 0.9999f);
		marker.smooth = false;
		// This offset is recomputed without zeroing height, because unsmoothed mode looks straight
		// at the camera.
		toCamera = Obj("Camera").transform.position - marker.transform.position;
		Engine.Frame(0.1f);
		Assert.True(N.Vector3.Dot(Forward(marker.transform), Direction(toCamera)) > 0.9999f);
		marker.invert = true;
		Engine.Frame(0.1f);
		Assert.True(N.Vector3.Dot(Forward(marker.transform), Direction(toCamera)) < -0.9999f);
	}

	[Fact]
	public void HandIK_PutsHandsOnGoals_WeightsZeroWhenInactive()
	{
		Level();
		Obj("LookTarget").transform.position = new Vector3(1, 2, 3);
		Obj("LeftHandGoal").transform.position = new Vector3(4, 5, 6);
		Obj("RightHandGoal").transform.position = new Vector3(7, 8, 9);
		Animator animator = Obj("Ellie").GetComponent<Animator>();
		Engine.Frame(0.1f);
		// The animator records each IK value under a name, so the hand goals set above should be
		// read back unchanged.
		Assert.Equal((new Vector3(7, 8, 9), new Vector3(4, 5, 6)), (animator.values["RightHand position"], animator.values["LeftHand position"]));
		Assert.Equal((1f, 1f), (animator.values["RightHand position weight"], animator.values["LeftHand rotation weight"]));
		Obj("Ellie").GetComponent<IKControl>().ikActive = false;
		Engine.Frame(0.1f);
		foreach (string weight in new[] { "RightHand position weight", "RightHand rotation weight", "LeftHand position weight", "LeftHand rotation weight" })
			Assert.Equal(0f, animator.values[weight]);
	}

	[Fact]
	public void AnimatorSetInt_WritesOnlyWhenItsFlagIsSet()
	{
		Level();
		Animator animator = Obj("Ellie").GetComponent<Animator>();
		vAnimatorSetInt state = new vAnimatorSetInt { animatorParameter = "ActionState", setEnterValue = true, enterValue = 3, exitValue = 5 };
		state.OnStateEnter(animator, new AnimatorStateInfo(), 0);
		// Because setExitValue is still false, exiting must leave the enter value of 3 in place.
		state.OnStateExit(animator, new AnimatorStateInfo(), 0);
		Assert.Equal(3, animator.values["ActionState"]);
		state.setExitValue = true;
		state.OnStateExit(animator, new AnimatorStateInfo(), 0);
		Assert.Equal(5, animator.values["ActionState"]);
	}
}
