/*
 * Serializable container for a player's vehicle state: the body color per vehicle, the selected
 * vehicle, whether each vehicle is bought, and whether each gun is bought on each vehicle. State
 * is held as flat lists of small records, which are set in bulk. The getters turn these lists into
 * new dictionaries on each call. A getter returns null when its list was never set, unlike the
 * empty dictionary an empty list produces.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class VehicleData
{
    /// <summary>
    /// Pairs one vehicle with its body color; the fields are set only in the constructor.
    /// </summary>
    [System.Serializable]
    public class VehicleColor
    {
        VehicleName vehicleName;
        VehicleBodyColor color;

        public VehicleColor(VehicleName vehicleName, VehicleBodyColor color)
        {
            this.vehicleName = vehicleName;
            this.color = color;
        }

        public VehicleName GetVehicleName()
        {
            return vehicleName;
        }

        public VehicleBodyColor GetColor()
        {
            return color;
        }
    }
    
    /// <summary>
    /// Pairs one vehicle with whether it has been bought.
    /// </summary>
    [System.Serializable]
    public class VehiclePurchaseStatus
    {
        VehicleName vehicleName;
        bool status;

        public VehiclePurchaseStatus(VehicleName vehicleName, bool status)
        {
            this.vehicleName = vehicleName;
            this.status = status;
        }

        public VehicleName GetVehicleName()
        {
            return vehicleName;
        }

        public bool GetStatus()
        {
            return status;
        }
    }

    /// <summary>
    /// Records whether one gun type is bought on one vehicle.
    /// </summary>
    [System.Serializable]
    public class GunPurchaseStatus
    {
        VehicleName vehicleName;
        GunType gunType;
        bool status;

        public GunPurchaseStatus(VehicleName vehicleName, GunType gunType, bool status)
        {
            this.vehicleName = vehicleName;
            this.gunType = gunType;
            this.status = status;
        }

        public VehicleName GetVehicleName()
        {
            return vehicleName;
        }

        public GunType GetGunType()
        {
            return gunType;
        }

        public bool GetStatus()
        {
            return status;
        }
    }

    List<VehicleColor> vehicleColorList;

    public void SetPlayerVehicleColorList(List<VehicleColor> vehicleColorList)
    {
        // Keeps the list reference as given, so later changes to the caller's list show up in the
        // next getter call.
        this.vehicleColorList = vehicleColorList;
    }

    public Dictionary<VehicleName, VehicleBodyColor> GetPlayerVehicleColors()
    {
        if (vehicleColorList == null)
        {
            return null;
        }

        // Builds a fresh dictionary on each call; two entries for the same vehicle make
        // Dictionary.Add throw.
        Dictionary<VehicleName, VehicleBodyColor> colorList = new Dictionary<VehicleName, VehicleBodyColor>();

        foreach (var colors in vehicleColorList)
        {
            colorList.Add(colors.GetVehicleName(), colors.GetColor());
        }

        return colorList;
    }

    /// <summary>
    /// Until set, this holds the enum's default value 0.
    /// </summary>
    VehicleName selectedVehicle;

    public void SetSelectedVehicle(VehicleName vehicleName)
    {
        selectedVehicle = vehicleName;
    }

    public VehicleName GetSelectedVehicle()
    {
        return selectedVehicle;
    }

    List<VehiclePurchaseStatus> vehiclePurchaseStatusList;

    public void SetVehiclePurchaseStatusList(List<VehiclePurchaseStatus> vehiclePurchaseStatuslist)
    {
        vehiclePurchaseStatusList = vehiclePurchaseStatuslist;
    }

    public Dictionary<VehicleName, bool> GetVehiclePurchaseStatus()
    {
        if (vehiclePurchaseStatusList == null)
        {
            return null;
        }

        // Follows the same rules as GetPlayerVehicleColors: a fresh result on each call, and a
        // repeated vehicle name throws.
        Dictionary<VehicleName, bool> list = new Dictionary<VehicleName, bool>();

        foreach (var stats in vehiclePurchaseStatusList)
        {
            list.Add(stats.GetVehicleName(), stats.GetStatus());
        }

        return list;
    }

    List<GunPurchaseStatus> gunPurchaseStatusList;

    public void SetGunPurchaseStatusList(List<GunPurchaseStatus> gunPurchaseStatuslist)
    {
        gunPurchaseStatusList = gunPurchaseStatuslist;
    }

    public Dictionary<VehicleName, Dictionary<GunType, bool>> GetGunPurchaseStatus()
    {
        if (gunPurchaseStatusList == null)
        {
            return null;
        }

        // Groups the flat list by vehicle. The first entry seen for a vehicle creates its inner
        // dictionary, and a full rescan collects that vehicle's guns. Later entries for the same
        // vehicle are skipped by the ContainsKey check.
        Dictionary<VehicleName, Dictionary<GunType, bool>> statuslist = new Dictionary<VehicleName, Dictionary<GunType, bool>>();

        foreach (var stats in gunPurchaseStatusList)
        {
            VehicleName vName = stats.GetVehicleName();

            if (!statuslist.ContainsKey(vName))
            {
                Dictionary<GunType, bool> gunList = new Dictionary<GunType, bool>();
                statuslist.Add(vName, gunList);

                foreach (var gunStatus in gunPurchaseStatusList)
                {
                    if (gunStatus.GetVehicleName() == vName)
                    {
                        // For a repeated gun on one vehicle, the first entry wins. For example,
                        // (Camero, M134, true), (Camero, M134, false), (Camero, MissileLauncher,
                        // true) gives Camero mapped to M134 true and MissileLauncher true.
                        if (!gunList.ContainsKey(gunStatus.GetGunType()))
                        {
                            gunList.Add(gunStatus.GetGunType(), gunStatus.GetStatus());
                        }
                    }
                }
            }
        }

        return statuslist;
    }
}
