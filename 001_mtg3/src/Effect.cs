/*
 * Represents one card effect as a function name plus positional parameters, built either from JSON
 * through Json.NET or from text such as "dealDamage(3,player)". invokeEffectFunction finds a
 * method of this class whose name equals func and calls it with those parameters. Most handlers
 * only return a description string, while gainLife and addMana also change the current game
 * through GameStateManagerFactory.
 */
using System;
using System.Collections.Generic;
using System.Linq;

#region

using Newtonsoft.Json;

#endregion

public class Effect //Card object and Deck object are used mostly for UI and raw info stored... do not use these for Actual gameplay
{
    private string _func;
    private List<Object> _param;
    private int _choiceGroup; //if the effect is part of a group, e.g. looking for 3 creature cards, they share a group
    private int _executionOrder; //determines which order these effects should be executed

    public Effect()
    {
    }

    /// <summary>
    /// Starts with an empty, non-null parameter list, so a handler that takes no arguments can
    /// still be invoked.
    /// </summary>
    public static Effect newEmptyEffect(string functionName)
    {
        return new Effect() { func = functionName, param = new List<object>() };
    }

    /// <summary>
    /// The first element becomes func and the rest become parameters. A one-element array leaves
    /// _param null.
    /// </summary>
    public Effect(string[] effectSplitStrings)
    {
        if (effectSplitStrings != null)
            if (effectSplitStrings.Count() > 0)
            {
                _func = effectSplitStrings[0];
                if (effectSplitStrings.Count() > 1)
                {
                    _param = new List<object>();
                    for (int i = 1; i < effectSplitStrings.Count(); i++)
                    {
                        _param.Add(effectSplitStrings[i]);
                    }
                }
            }
    }

    /// <summary>
    /// Returns null when the JSON cannot be deserialized.
    /// </summary>
    public static Effect loadEffect(string effectJSON)
    {
        Effect e = null;

        try
        {

            e = JsonConvert.DeserializeObject<Effect>(effectJSON);
        }
        catch (Exception e2)
        {
        }

        return e;

    }

    /// <summary>
    /// Example: "dealDamage(3,player)|gainLife(2)" splits on '|' into two parts. Splitting on '('
    /// ',' ')' then gives ["dealDamage","3","player"] and ["gainLife","2"]. Spaces are not trimmed,
    /// so "(3, player)" yields the parameter " player".
    /// </summary>
    public static List<Effect> parseEffectList(string effectString)
    {
        List<Effect> result = new List<Effect>();

        try
        {
            if (effectString != null)
                if (!effectString.Equals(""))
                {
                    string[] effectSplit = effectString.Split('|');
                    char[] delimiterChars = { '(', ',', ')' };
                    foreach (string e in effectSplit)
                    {
                        string[] splitStrings = e.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                        Effect effect = new Effect(splitStrings);
                        result.Add(effect);
                    }
                }
        }
        catch (Exception e)
        {
        }
        return result;
    }

    /// <summary>
    /// Null or empty input, and JSON that fails to parse, all give an empty list.
    /// </summary>
    public static List<Effect> loadEffectList(string effectJSON)
    {
        List<Effect> result = new List<Effect>();

        try
        {
            if (effectJSON != null)
                if (!effectJSON.Equals(""))
                {
                    result = JsonConvert.DeserializeObject<List<Effect>>(effectJSON);
                }
        }
        catch (Exception e)
        {
        }

        return result;
    }

    //invoke this function 
    public object invokeEffectFunction()
    {
        // The search includes non-public instance methods because the handlers below are private.
        var method = this.GetType().GetMethod(_func, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        if (method != null)
        {
            // Text-parsed parameters are strings, so each one is converted to the type its
            // parameter takes (e.g. "3" to long for dealDamage).
            System.Reflection.ParameterInfo[] parameters = method.GetParameters();
            // Json.NET reads whole numbers into object slots as long, which is why numeric handler
            // parameters are long. Non-string values are passed as they are and must already match
            // the parameter type.
            return method.Invoke(this, _param.Select((p, i) => p is string && i < parameters.Length ? Convert.ChangeType(p, parameters[i].ParameterType) : p).ToArray());
        }
        else
        {
            return null;
        }
    }

    private object fun1(long a, String b)
    {
        return b + " - " + a;
    }

    private object fun2(long a, long b)
    {
        return a + b;
    }

    private object replace(string b)
    {
        return "\nEFFECT: Replace: " + b;
    }

    private object dealDamage(long damage, string target)
    {
        return "\nEFFECT: Deal Damage: " + damage + ", Target: " + target;
    }

    /// <summary>
    /// Text that does not parse adds 0 life, but the description still shows the original text.
    /// </summary>
    private object gainLife(string life)
    {
        int lifeAmount = 0;
        int.TryParse(life, out lifeAmount);
        GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().gainLife(lifeAmount);
        
        return "\nEFFECT: Gain Life: " + life;
    }

    private object addCounter(long amount, string type, string target, String cardSource)
    {
        return "\nEFFECT: Add Counter: " + amount + "\n Type: " + type + "\n Target: " + target;
    }

    private object payMana(string manaGeneric, string manaColored)
    {
        return "\nEFFECT: Pay Mana: " + manaGeneric + manaColored;
    }

    private object changeZone(string fromZone, string toZone)
    {
        return "\nEFFECT: Change Zone: " + fromZone + " > " + toZone;
    }

    /// <summary>
    /// The mana text is passed to the current game unchanged, such as "G", and is echoed in the
    /// result.
    /// </summary>
    private object addMana(string manaColored)
    {
        GameStateManagerFactory.instance.getGameData().currentGame.getCurrentGame().addMana(manaColored);
        return "\nEFFECT: Add Mana: " + manaColored;
    }

    private object replaceWithVariant(String variantId)
    {
        return "\nEFFECT: Replace Variant Mana: " + variantId;
    }

    //JSON string attributes
    public string func
    {
        get
        {
            return _func;
        }
        set
        {
            _func = value;
        }
    }

    public List<Object> param
    {
        get
        {
            return _param;
        }
        set
        {
            _param = value;
        }
    }

    public int choiceGroup
    {
        get
        {
            return _choiceGroup;
        }

        set
        {
            _choiceGroup = value;
        }
    }

    public int executionOrder
    {
        get
        {
            return _executionOrder;
        }

        set
        {
            _executionOrder = value;
        }
    }
}
