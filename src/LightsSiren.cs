/*
 * Animates a vehicle's emergency lights every frame from Time.time alone, keeping no phase state.
 * With sirenOn, lightGroup1 flickers in even whole seconds and lightGroup2 in odd ones, and
 * headLights blink every four seconds. flashLightsOn pulses lightGroup1 once per second.
 */
using UnityEngine;

public class LightsSiren : MonoBehaviour {

	public bool sirenOn;
	public bool flashLightsOn;
	public Light[] lightGroup1;
	public Light[] lightGroup2;
	public Light[] headLights;
	
	void Start () {

	}
	
	void Update () {


		if(sirenOn){
			// Rising uses Time.deltaTime*50, so at 60 fps each frame closes about 83% of the gap
			// to 3; Lerp clamps that factor at 1.
			if(Mathf.Approximately((int)(Time.time) % 2, 0) && Mathf.Approximately((int)(Time.time*20) % 3, 0)){
				foreach (Light light in lightGroup1){
					light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime*50);
				}
			}else{
				foreach (Light light in lightGroup1){
					light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime*10);
				}
				if(Mathf.Approximately((int)(Time.time*20) % 3, 0)){
					foreach (Light light in lightGroup2){
						light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime*50);
					}
				}else{
					foreach (Light light in lightGroup2){
						light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime*10);
					}
				}
			}
			
			
			if(Mathf.Approximately((int)(Time.time*10) % 40, 0)){
				foreach (Light light in headLights){
					light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime*50);
				}
			}else{
				foreach (Light light in headLights){
					light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime*10);
				}
			}
		}
	
		if(flashLightsOn){

			if(Mathf.Approximately((int)(Time.time*20) % 2, 0)){
				// Multiples of 20 are even, so this fires only in the first 0.05 s of each second;
				// the other even ticks leave intensity unchanged.
				if(Mathf.Approximately((int)(Time.time*20) % 20, 0)){
					foreach (Light light in lightGroup1){

						light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime*50);
					}
				}
			}else{
				foreach (Light light in lightGroup1){
					light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime*10);
				}
			}
		}
	}
}
