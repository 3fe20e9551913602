using System;

/*
 * Тип кристалла
 * Тип на точку
 * * * * * * * * */

[Serializable]
public enum TypeKristal {
    /// <summary>
    /// Not marks a cell without a crystal; the values follow declaration order from 0.
    /// </summary>
    Not,
    Krasnii, 		// Красный
    Sinii,			// Синий
    Zelenii,		// Зелёный
    Jeltii,			// Жёлтый
    Fioletovii,     // Фиолетовый
    Belii,          // Белый
    Zvezda,         // Звезда
}
