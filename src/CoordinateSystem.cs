using System;
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Coordinates")]
public class CoordinateSystem : ScriptableObject
{
    [SerializeField]
    private float positionMultiplier = 0.001f;
    [SerializeField]
    private Vector2 originOffset = new Vector2(127, -22.5f);
    
    /// <summary>
    /// Maps world x/z to longitude/latitude: with the defaults, z = 1000 gives -22.5 + 1 = 21.5 S.
    /// </summary>
    public string WorldPositionToGPS(Vector3 worldPosition)
    {
        var latitude = worldPosition.z * positionMultiplier + originOffset.y;
        var longitude = worldPosition.x * positionMultiplier + originOffset.x;
        return $"{ConvertDecimalDegrees(latitude)} {(latitude >= 0 ? 'N' : 'S')} " +
               $"{ConvertDecimalDegrees(longitude)} {(longitude >= 0 ? 'E' : 'W')}";
    }

    private string ConvertDecimalDegrees(double decimaldegrees)
    {
        // Rounds to whole seconds first, so 1.9999 degrees becomes 2°00'00" and never 1°59'60".
        int seconds = (int)Math.Round(Math.Abs(decimaldegrees) * 3600.0);
        int degrees = seconds / 3600;
        // No part keeps the sign; the hemisphere letter carries the direction.
        seconds = Math.Abs(seconds % 3600);
        int minutes = seconds / 60;
        seconds %= 60;
        return $"{degrees}°{minutes:D2}'{seconds:D2}\"";
    }
}
