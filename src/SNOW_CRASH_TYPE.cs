// The material of a snow crash; the value indexes SnowCrash.materials.
public enum SNOW_CRASH_TYPE
{
}
