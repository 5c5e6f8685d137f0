/// <summary>
/// Базовый класс
/// </summary>
public abstract class ReadOnlyBase  {
    /// <summary>
    /// Конструктор
    /// </summary>
    protected ReadOnlyBase()  {
    }
}
