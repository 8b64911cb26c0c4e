namespace Lorsafen.Oracle.Entity.Common
{
    /// <summary>
    /// The Oracle server releases that the version parser tells apart.
    /// </summary>
    internal enum OracleVersion
    {
        Oracle8i,
        Oracle9i,
        Oracle92,
        Oracle10g,
        Oracle11g
    }
}
