/*
 * Declares an airship component type enum that has no members.
 */
namespace Airship
{
    public enum AirshipComponentTypes
    {
    }
}
