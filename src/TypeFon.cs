using System;

/*
 * Тип элемента
 * Тип на точку
 * Это полностью пустой объект, так как ставить подложку не обязательно
 * * * * * * * * */

[Serializable]
public enum TypeFon {
    /// <summary>
    /// Not (0) means no backing under the cell, since a backing is optional.
    /// </summary>
    Not = 0,
    Fon_1,
    Fon_2,
    Fon_3,
}
