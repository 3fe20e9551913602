using System;

/*
 * Тип свойства
 * Тип на точку
 * * * * * * * * */

[Serializable]
public enum TypeSvoistva {
    /// <summary>
    /// Numbering starts at 1, so a default 0 matches no named property.
    /// </summary>
    Not = 1,
    MolniyaGorizont,    // Молния Горизонтальная
    MolniyaVertikal,    // Молния Вертикальная
    MolniyaKrest,       // Молния Крест
    Vremya,             // Время
}
