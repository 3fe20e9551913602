using System;

/*
 * Тип заряженного кристалла
 * Тип на точку
 * * * * * * * * */

[Serializable]
public enum TypeZaryajeniiKristal {
    /// <summary>
    /// Numbering starts at 1, so a default 0 matches no named charged type.
    /// </summary>
    Not = 1,
    Bomba,      // Взрывает кристаллы вокруг
    Delete,     // Удаляет все заселектеные кристалы
}
