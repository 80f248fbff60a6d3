using System;
using UnityEngine;

public class DailyManager : SharedInstance<DailyManager>
{
    // The date of the last claimed daily reward.
    string lastDate;

    public void LoadData()
    {
        lastDate = PlayerPrefs.GetString("DailyDate");
    }

    public bool HasGot()
    {
        return lastDate == DateTime.Today.ToString("yyyy-MM-dd");
    }
}
