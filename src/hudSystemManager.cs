/*
 * Colours one HUD in blHuds red and the rest white, by index. updateHudsPriority colours the given
 * index directly. degrageHudsPriority steps down from the given priority until it finds an
 * activated HUD, storing each step in bl_Hud.priorityValueStatic.
 */
using UnityEngine;

public class hudSystemManager : MonoBehaviour {

	public bl_Hud[] blHuds;

	public void updateHudsPriority (int priorityCurrentValue) {
		for(int i = 0, iLen = blHuds.Length; i < iLen; i++){
			// An index outside the array leaves every HUD white.
			if(i == priorityCurrentValue){
				blHuds[i].HudInfo.m_Color = Color.red;
			}
			else
				blHuds[i].HudInfo.m_Color = Color.white;
		}
	}


	public void degrageHudsPriority(int priorityCurrentValue){
		degrageMore(priorityCurrentValue);
		print("in degradeHudPriority, which priority current value of " + priorityCurrentValue);
	}

	void degrageMore (int priorityCurrentValue){
		// A priority of 0 or below is treated as 1, so blHuds[0] is checked. For example, priority
		// 3 with blHuds[2] inactive and blHuds[1] active sets the static to 2 and colours
		// blHuds[1] red.
		if (priorityCurrentValue - 1 < 0) {
			priorityCurrentValue = 1;
		}
		print("in degrade more function which priority current value of " + priorityCurrentValue);
		if (blHuds [priorityCurrentValue - 1].iAmActivated) {
			print("in degrade more function passed iAmActivated barrier");
			for (int i = 0, iLen = blHuds.Length; i < iLen; i++) {
				blHuds [i].HudInfo.m_Color = Color.white;
				print("in loop in degrade function");
			}
			blHuds [priorityCurrentValue - 1].HudInfo.m_Color = Color.red;
		} else if (priorityCurrentValue > 1) {
			// Recursion goes through degrageHudsPriority back into this method; it stops once
			// blHuds[0] has been checked, leaving the colours as they are.
			priorityCurrentValue -= 1;
			bl_Hud.priorityValueStatic = priorityCurrentValue;
			degrageHudsPriority (priorityCurrentValue);
			print("in degrade more function in else statement");
		}

	}
}
