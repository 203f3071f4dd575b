/*
 * Holds the four player options with getters and setters. [Serializable] lets .NET serializers
 * write its private fields.
 */
using UnityEngine;
using System;

[Serializable]
public class OptionsData {

	private bool soundsOn;

	private bool musicOn;

	private VehicleControlOptions vehicleControlOption;

	private GraphicsControlOptions graphicsControlOption;

	public OptionsData(bool soundOn,bool musicOn,VehicleControlOptions vehicleControlOption,GraphicsControlOptions graphicsControlOption){
		// The soundOn parameter fills the soundsOn field, which GetSound reads and SetSound
		// writes.
		this.soundsOn=soundOn;
		this.musicOn=musicOn;
		this.vehicleControlOption=vehicleControlOption;
		this.graphicsControlOption=graphicsControlOption;
	}

	public bool GetSound(){
		return soundsOn;
	}
	public bool GetMusic(){
		return musicOn;
	}
	public VehicleControlOptions GetVehicleControlOption(){
		return vehicleControlOption;
	}
	public GraphicsControlOptions GetGraphicsControlOption(){
		return graphicsControlOption;
	}
	public void SetSound(bool soundOn){
		this.soundsOn=soundOn;
	}
	public void SetMusic(bool musicOn){
		this.musicOn=musicOn;
	}
	public void SetVehicleControlOption(VehicleControlOptions vehicleControlOption){
		this.vehicleControlOption=vehicleControlOption;
	}
	public void SetGraphicsControlOption(GraphicsControlOptions graphicsControlOption){
		this.graphicsControlOption=graphicsControlOption;
	}
}
