/*
 * Runs a vehicle showroom in Unity. The player steps through a list of vehicle objects, repaints
 * the body and rim materials from a fixed palette, and picks a level. Next and Previous move the
 * index, keep exactly one object shown and reset the spotlight, which Update then brightens again
 * frame by frame. The chosen color indexes are saved in PlayerPrefs under "car" and "rim". The
 * level buttons turn the vehicle index into LoadLevel.levelIndex before loading scene 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class Viewer : MonoBehaviour {

	/// <summary>
	/// The order of this array matters. The Level methods treat index 0 and 1 as one group and give
	/// index 2 to 5 their own levels.
	/// </summary>
	public GameObject[] objects;
	private int activeObjectIdx = 0;
	/// <summary>
	/// Needs at least eight entries. Slots 0–2 and 5–7 each belong to one vehicle model, and slots
	/// 3 and 4 are both painted for any name containing "Truck".
	/// </summary>
	public Material[] car_materials;
	public Material[] car_rims_materials;

	// the current object
	private GameObject activeObject;
	private Quaternion originalRotation;
	private float size;
	public float cameraDistance = 15;
	public float turnAnglePerSecond = 90;
	public Vector3 cameraOffset = new Vector3(0, 1.0f, 0);
	
	public Light lightSpot;

	private int totalVertexCount = 0;
	private int totalTriangles = 0;
	private int lodCount = 0;
	private int meshCount = 0;

	public GameObject colorChassis;
	public GameObject colorWheels;

	public Text colorChassisText;
	public Text colorWheelsText;

	public GameObject colorsPane;
	/// <summary>
	/// Start saves "car"=2 and "rim"=4, but the two color calls that follow overwrite them. After
	/// Start the saved values are car=2 and rim=3.
	/// </summary>
	void Start(){
		SetActiveObject(objects[activeObjectIdx]);
		if(CanColor(activeObject.transform.name)){
			colorsPane.SetActive(true);
		}else{
			colorsPane.SetActive(false);
		}
		PlayerPrefs.SetInt("car",2);
		PlayerPrefs.SetInt("rim",4);
		carColor(2);
		carRimColor(3);
	}
	public void toggleColorChassis(){
		colorChassis.SetActive(!colorChassis.activeSelf);
		if(colorChassis.activeSelf){
			// The outline is white while the picker panel is open and green while it is closed.
			colorChassisText.GetComponent<Outline>().effectColor = Color.white;
		}else{
			colorChassisText.GetComponent<Outline>().effectColor = Color.green;
		}
	}
	public void toggleColorWheels(){
		colorWheels.SetActive(!colorWheels.activeSelf);
		if(colorWheels.activeSelf){
			colorWheelsText.GetComponent<Outline>().effectColor = Color.white;
		}else{
			colorWheelsText.GetComponent<Outline>().effectColor = Color.green;
		}
	}
	public GameObject levels;
	/// <summary>
	/// Each call raises the spot angle by 2 while it is under 75, and the intensity by 0.2 while it
	/// is under 3. The wait comes after both changes, so it does not slow them. The ramp therefore
	/// advances once per frame: from 11 the angle reaches 75 after 32 frames.
	/// </summary>
	IEnumerator doLight()
	{
		if(lightSpot.spotAngle < 75){
			lightSpot.spotAngle+=2;
		}
		if(lightSpot.intensity < 3){
			lightSpot.intensity+=0.2f;
		}
		yield return new WaitForSeconds(0.2f);

	}
	void Update(){
		// Every frame this shows the current vehicle again if something else has hidden it.
		if(!objects[activeObjectIdx].activeSelf)
		{
			objects[activeObjectIdx].SetActive(true);
		}
		// A new coroutine starts every frame, so the light grows with the frame rate, not with
		// time.
		StartCoroutine(doLight());
	}
	/// <summary>
	/// The index is saved even when it is outside 0–5; in that case no branch matches and no color
	/// changes.
	/// </summary>
	public void carRimColor(int index){
		PlayerPrefs.SetInt("rim",index);
		// Truck names color shared slots 3 and 4. Every other name gets one material from
		// GetMaterialForCarRim.
		if(activeObject.transform.name.Contains("Truck")){
			if(index == 0){
				car_rims_materials[3].color = Color.blue;
				car_rims_materials[4].color = Color.blue;
			}
			if(index == 1){
				car_rims_materials[3].color = Color.green;
				car_rims_materials[4].color = Color.green;
			}
			if(index == 2){
				car_rims_materials[3].color = Color.yellow;
				car_rims_materials[4].color = Color.yellow;
			}
			if(index == 3){
				car_rims_materials[3].color = Color.red;
				car_rims_materials[4].color = Color.red;
			}
			if(index == 4){
				car_rims_materials[3].color = Color.black;
				car_rims_materials[4].color = Color.black;
			}
			if(index == 5){
				Color col = new Color();
				ColorUtility.TryParseHtmlString("#B98600FF", out col);
				car_rims_materials[3].color = col;
				car_rims_materials[4].color = col;
			}
		}else{
			// Any name that GetMaterialForCarRim does not match gets null back here, before .color
			// is set.
			if(index == 0){
				GetMaterialForCarRim(activeObject.transform.name).color = Color.blue;
			}
			if(index == 1){
				GetMaterialForCarRim(activeObject.transform.name).color = Color.green;
			}
			if(index == 2){
				GetMaterialForCarRim(activeObject.transform.name).color = Color.yellow;
			}
			if(index == 3){
				GetMaterialForCarRim(activeObject.transform.name).color = Color.red;
			}
			if(index == 4){
				GetMaterialForCarRim(activeObject.transform.name).color = Color.black;
			}
			if(index == 5){
				Color col = new Color();
				ColorUtility.TryParseHtmlString("#B98600FF", out col);
				GetMaterialForCarRim(activeObject.transform.name).color = col;
			}
		}
	}
	/// <summary>
	/// Works like carRimColor, but on car_materials and with the "car" key.
	/// </summary>
	public void carColor(int index){
		PlayerPrefs.SetInt("car",index);
		if(activeObject.transform.name.Contains("Truck")){
			if(index == 0){
				car_materials[3].color = Color.blue;
				car_materials[4].color = Color.blue;
			}
			if(index == 1){
				car_materials[3].color = Color.green;
				car_materials[4].color = Color.green;
			}
			if(index == 2){
				car_materials[3].color = Color.yellow;
				car_materials[4].color = Color.yellow;
			}
			if(index == 3){
				car_materials[3].color = Color.red;
				car_materials[4].color = Color.red;
			}
			if(index == 4){
				car_materials[3].color = Color.black;
				car_materials[4].color = Color.black;
			}
			if(index == 5){
				Color col = new Color();
				ColorUtility.TryParseHtmlString("#B98600FF", out col);
				car_materials[3].color = col;
				car_materials[4].color = col;
			}
		}else{
			if(index == 0){
				GetMaterialForCar(activeObject.transform.name).color = Color.blue;
			}
			if(index == 1){
				GetMaterialForCar(activeObject.transform.name).color = Color.green;
			}
			if(index == 2){
				GetMaterialForCar(activeObject.transform.name).color = Color.yellow;
			}
			if(index == 3){
				GetMaterialForCar(activeObject.transform.name).color = Color.red;
			}
			if(index == 4){
				GetMaterialForCar(activeObject.transform.name).color = Color.black;
			}
			if(index == 5){
				Color col = new Color();
				ColorUtility.TryParseHtmlString("#B98600FF", out col);
				GetMaterialForCar(activeObject.transform.name).color = col;
			}
		}
	}

	/// <summary>
	/// Checks run in order and the first match wins. A name containing both "Sedan" and "Sport"
	/// gets slot 0. CanColor accepts any name with "Motor", but this lookup matches only "Motor1"
	/// or "Motor2".
	/// </summary>
	public Material GetMaterialForCar(string vehicleName){
if(vehicleName.Contains("Sedan")){
return car_materials[0];
}
if(vehicleName.Contains("PBR")){
return car_materials[1];
}
if(vehicleName.Contains("Sport")){
return car_materials[2];
}
if(vehicleName.Contains("ICC")){
return car_materials[5];
}
if(vehicleName.Contains("Motor1")){
return car_materials[6];
}
if(vehicleName.Contains("Motor2")){
return car_materials[7];
}

return null;
}
	public Material GetMaterialForCarRim(string vehicleName){
	if(vehicleName.Contains("Sedan")){
	return car_rims_materials[0];
	}
	if(vehicleName.Contains("PBR")){
	return car_rims_materials[1];
	}
	if(vehicleName.Contains("Sport")){
	return car_rims_materials[2];
	}
	if(vehicleName.Contains("ICC")){
	return car_rims_materials[5];
	}
	if(vehicleName.Contains("Motor1")){
	return car_rims_materials[6];
	}
	if(vehicleName.Contains("Motor2")){
	return car_rims_materials[7];
	}

	return null;
	}

	public void Next(){
		{
		// Hides the old vehicle before moving the index, so only one stays active.
		objects[activeObjectIdx].SetActive(false);
		
		activeObjectIdx++;
		// Wraps around: with 6 objects, index 5 moves to 0.
		if (activeObjectIdx >= objects.Length)
		{
			activeObjectIdx = 0;
		}
		objects[activeObjectIdx].SetActive(true);
		activeObject = objects[activeObjectIdx];
			if(CanColor(activeObject.transform.name)){
				// Only the saved body color is applied again when changing vehicles; the rim color
				// is not.
				carColor(PlayerPrefs.GetInt("car"));
				colorsPane.SetActive(true);
			}else{
				colorsPane.SetActive(false);
			}
		// Resets the spotlight to a narrow, dim beam so doLight can widen it again for the new
		// vehicle.
		lightSpot.spotAngle = 11;
		lightSpot.intensity = 1;
	}
	}
	/// <summary>
	/// Decides whether the color pane is shown. This is a plain substring test, so "Motor" matches
	/// both motorcycle names.
	/// </summary>
	public bool CanColor(string vehicleName){
		return (vehicleName.Contains("Sedan")) || (vehicleName.Contains("Motor")) || (vehicleName.Contains("ICC")) || (vehicleName.Contains("PBR")) || (vehicleName.Contains("Sport")) || (vehicleName.Contains("Truck"));
	}
	public void Previous(){
		objects[activeObjectIdx].SetActive(false);
		activeObjectIdx--;
		if (activeObjectIdx < 0)
		{
			// Wraps backward: index 0 moves to the last object.
			activeObjectIdx = objects.Length - 1;
		}
		objects[activeObjectIdx].SetActive(true);
		activeObject = objects[activeObjectIdx];
			// Same as Next, except the pane is shown before the color is applied.
			if(CanColor(activeObject.transform.name)){
				colorsPane.SetActive(true);
				carColor(PlayerPrefs.GetInt("car"));
			}else{
				colorsPane.SetActive(false);
			}
		lightSpot.spotAngle = 11;
		lightSpot.intensity = 1;
	}
	public void StartGG(){
		// Each call flips the level menu between shown and hidden.
		levels.SetActive(!levels.activeSelf);
	}
	public void Level1(){
		print(activeObjectIdx);
		// Only indexes 0 and 1 set EVP.VehicleManager.defaultVehicle. For indexes above 5,
		// levelIndex keeps its previous value, but scene 1 still loads.
		if(activeObjectIdx < 2){
		EVP.VehicleManager.defaultVehicle = activeObjectIdx;
		LoadLevel.levelIndex = 2;
		}else if(activeObjectIdx == 2){
		LoadLevel.levelIndex = 4;
		}else if(activeObjectIdx == 3){
		LoadLevel.levelIndex = 3;
		}else if(activeObjectIdx == 4){
		LoadLevel.levelIndex = 5;
		}else if(activeObjectIdx == 5){
		LoadLevel.levelIndex = 10;
		}
		// Loads build scene 1 asynchronously after the static level index is set.
		SceneManager.LoadSceneAsync(1);
	}
	/// <summary>
	/// Vehicles 0 and 1 share a base level, and vehicles 2, 3 and 4 add 2, 1 and 3. Level 3 with
	/// vehicle 3 gives 10 + 1 = 11. Vehicle 5 loads level 10 from every level, as in Level1.
	/// </summary>
	public void Level2(){
		if(activeObjectIdx < 2){
		EVP.VehicleManager.defaultVehicle = activeObjectIdx;
		LoadLevel.levelIndex = 6;
		}else if(activeObjectIdx == 2){
		LoadLevel.levelIndex = 8;
		}else if(activeObjectIdx == 3){
		LoadLevel.levelIndex = 7;
		}else if(activeObjectIdx == 4){
		LoadLevel.levelIndex = 9;
		}else if(activeObjectIdx == 5){
		LoadLevel.levelIndex = 10;
		}
		SceneManager.LoadSceneAsync(1);
	}
	public void Level3(){
		if(activeObjectIdx < 2){
		EVP.VehicleManager.defaultVehicle = activeObjectIdx;
		// Here the shared base level is 10, the same level that index 5 always gets.
		LoadLevel.levelIndex = 10;
		}else if(activeObjectIdx == 2){
		LoadLevel.levelIndex = 12;
		}else if(activeObjectIdx == 3){
		LoadLevel.levelIndex = 11;
		}else if(activeObjectIdx == 4){
		LoadLevel.levelIndex = 13;
		}else if(activeObjectIdx == 5){
		LoadLevel.levelIndex = 10;
		}
		SceneManager.LoadSceneAsync(1);
	}
	public void Level4(){
		if(activeObjectIdx < 2){
		EVP.VehicleManager.defaultVehicle = activeObjectIdx;
		// Level 4 uses base 14, and indexes 2, 3 and 4 get 16, 15 and 17.
		LoadLevel.levelIndex = 14;
		}else if(activeObjectIdx == 2){
		LoadLevel.levelIndex = 16;
		}else if(activeObjectIdx == 3){
		LoadLevel.levelIndex = 15;
		}else if(activeObjectIdx == 4){
		LoadLevel.levelIndex = 17;
		}else if(activeObjectIdx == 5){
		LoadLevel.levelIndex = 10;
		}
		SceneManager.LoadSceneAsync(1);
	}
	private void SetActiveObject(GameObject go)
	{
		go.SetActive(true);
		activeObject = go;
		// Copies cameraDistance into size when the first vehicle is shown; nothing else in this
		// class reads size.
		size = cameraDistance;
	}
}
