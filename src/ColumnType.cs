/// <summary>
/// SQLite storage classes of the [Column] attributes.
/// </summary>
public enum ColumnType
{
    INTEGER,
    TEXT,
    REAL
}
