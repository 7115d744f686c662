namespace AGE
{
    /// <summary>
    /// Sistema de coordenadas do projeto. Começa pelos valores gravados por AGE_CSYS_AUTO
    /// (COO_01 / COO_02); sem eles, WGS 84 / UTM zone 23S de COORDINATE_SYSTEMS.txt.
    /// </summary>
    public static class COORDINATES
    {
        public static string AE_EPSG_CODE = AGENGINE.AGE_GETKEY("COO_01", "32723");
        public static string AE_EPSG_DESCRIPTION = AGENGINE.AGE_GETKEY("COO_02", "WGS 84 / UTM zone 23S");
    }
}
