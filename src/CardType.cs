/*
 * Maps a name to a CardTypes value, and an animal type to the set of function cards it enables.
 * getCardType checks the ConfigManager model and food lookups first, then falls back to three
 * fixed keys. GetFuncTypes builds a new table on each call.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CardType
{
    public static CardTypes getCardType(string name)
    {
        // The model lookup runs before the food lookup, so a name that has both a model and a food
        // configuration is classed as Animals.
        if (ConfigManager.Instance.GetModelConfigure(name) != null)
        {
            return CardTypes.Animals;
        }
        else if (ConfigManager.Instance.GetFoodConfigureByName(name) != null)
        {
            return CardTypes.FootEats;
        }

        // Only these three literal keys map to a function card. Any other unconfigured name gives
        // None.
        switch(name)
        {
            case "textureInfo":
                return CardTypes.TextureInfo;
            case "scale":
                return CardTypes.Scale;
            case "growUpForm":
                return CardTypes.GrowUpForm;
        }
        return CardTypes.None;
    }

    public static Dictionary<CardTypes, bool> GetFuncTypes(AnimalType animalType)
    {
        // Each known animal type gets all four function card types, set to true where enabled. For
        // example, InsectAnim enables only TextureInfo and GrowUpForm.
        Dictionary<CardTypes, bool> funcs = new Dictionary<CardTypes, bool>();
        switch (animalType)
        {
            case AnimalType.OceanAnim:
                funcs.Add(CardTypes.FootEats, true);
                funcs.Add(CardTypes.TextureInfo, true);
                funcs.Add(CardTypes.Scale, true);
                funcs.Add(CardTypes.GrowUpForm, false);
                return funcs;
            case AnimalType.LandAnim:
                funcs.Add(CardTypes.FootEats, true);
                funcs.Add(CardTypes.TextureInfo, true);
                funcs.Add(CardTypes.Scale, false);
                funcs.Add(CardTypes.GrowUpForm, false);
                return funcs;
            case AnimalType.SkyAnim:
                funcs.Add(CardTypes.FootEats, true);
                funcs.Add(CardTypes.TextureInfo, true);
                funcs.Add(CardTypes.Scale, false);
                funcs.Add(CardTypes.GrowUpForm, false);
                return funcs;
            case AnimalType.InsectAnim:
                funcs.Add(CardTypes.FootEats, false);
                funcs.Add(CardTypes.TextureInfo, true);
                funcs.Add(CardTypes.Scale, false);
                funcs.Add(CardTypes.GrowUpForm, true);
                return funcs;
            case AnimalType.DinosoursAnim:
                funcs.Add(CardTypes.FootEats, false);
                funcs.Add(CardTypes.TextureInfo, true);
                funcs.Add(CardTypes.Scale, true);
                funcs.Add(CardTypes.GrowUpForm, false);
                return funcs;
        }


        // An AnimalType not listed above yields null rather than an empty dictionary, so callers
        // must check for it.
        return null;
    }
}
