/*
 * Shows a card as a compact row: its name, its type, a background tinted with the average of its
 * mana colours, and mana icons placed in the child slots of a colour panel. Child lookups under
 * the first child are done lazily and cached. SetUpUI must run first, because setCardColor and
 * getAverageManaColor both read cardData. Hovering triples the row's preferred height and leaving
 * divides it by three, so a height of 40 goes to 120 and back to 40 when enter and exit come in
 * pairs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using mtg2;

public class CompactCardPanel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public mtg2.Card cardData;

    /// <summary>
    /// Finds "NameText" under the first child on first access and reuses it afterwards.
    /// </summary>
    public Text NameText
    {
        get
        {
            if (_nameText == null)
            {
                _nameText = transform.GetChild(0).Find("NameText").GetComponent<Text>();
            }
            return _nameText;
        }
    }
    public Text TypeText
    {
        get 
        {
            if (_typeText == null)
            {
                _typeText = transform.GetChild(0).Find("TypeText").GetComponent<Text>();
            }
            return _typeText;
        }
    }

    /// <summary>
    /// Holds the icon slots: slot 0 shows the generic count when there is one, and coloured symbols
    /// follow it.
    /// </summary>
    GameObject ColorPanel
    {
        get
        {
            if( _ColorPanel == null)
            {
                _ColorPanel = transform.GetChild(0).Find("CardColorPanel").gameObject;
            }
            return _ColorPanel;

        }
    }

    GameObject _ColorPanel = null;
    Text _nameText = null;
    Text _typeText = null;

    /// <summary>
    /// Stores the card before filling the texts, because setCardColor reads cardData.
    /// </summary>
    public void SetUpUI(mtg2.Card Card)
    {
        cardData = Card;

        NameText.text = cardData.name;

        TypeText.text = cardData.type;

        setCardColor();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GetComponent<LayoutElement>().preferredHeight *= 3;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GetComponent<LayoutElement>().preferredHeight /= 3;
    }

    public void setCardColor()
    {
        //clear all colors
        for (int i = 0; i < ColorPanel.transform.childCount; i++)
        {
            ColorPanel.transform.GetChild(i).gameObject.SetActive(false);
            LayoutElementExtras iconLayout = (ColorPanel.transform.GetChild(i).GetComponent<LayoutElementExtras>());
            iconLayout.factor = .2f;
            iconLayout.OnSizeChangeAction += new LayoutElementExtras.action(iconLayout.setPreferedWidthToParent);
        }

        // Tints the child named "Panel" with the averaged colour.
        transform.Find("Panel").GetComponent<Image>().color = getAverageManaColor();
        // generic becomes the slot offset. For a cost of 2 generic plus "GG", slot 0 shows "2" and
        // slots 1 and 2 show green icons.
        int generic = 0;
        if (cardData.cost != null && cardData.cost.generic > 0)
        {
            ColorPanel.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            ColorPanel.transform.GetChild(0).GetComponent<Image>().gameObject.SetActive(true);

            ColorPanel.transform.GetChild(0).GetComponent<Image>().sprite = Singleton<UIConstants>.Instance.ManaIcons[UIConstants.Mana.Generic];
            ColorPanel.transform.GetChild(0).Find("Text").GetComponent<Text>().text = ("" + cardData.cost.generic);
            generic = 1;
        }

        string manaCost;
        // Cards without a cost take their letters from the mana produced by their first mana mode,
        // so such cards need at least one mana mode.
        if (cardData.cost == null)
        {
            manaCost = cardData.getManaModes()[0].manaProduced.ColoredManaToString();
        }
        else
        {
            manaCost = cardData.cost.ColoredManaToString();
        }

        for (int i = 0; i < manaCost.Length; i++)
        {
            // Letters other than the six listed keep the generic sprite.
            Sprite currentSprite = Singleton<UIConstants>.Instance.ManaIcons[UIConstants.Mana.Generic];
            switch (manaCost[i])
            {
                case 'G':   currentSprite = Singleton<UIConstants>.Instance.ManaIcons[UIConstants.Mana.Green];
                            break;
                case 'R':   currentSprite = Singleton<UIConstants>.Instance.ManaIcons[UIConstants.Mana.Red];
                            break;
                case 'W':   currentSprite = Singleton<UIConstants>.Instance.ManaIcons[UIConstants.Mana.White];
                            break;
                case 'B':   currentSprite = Singleton<UIConstants>.Instance.ManaIcons[UIConstants.Mana.Black];
                            break;
                case 'U':   currentSprite = Singleton<UIConstants>.Instance.ManaIcons[UIConstants.Mana.Blue];
                            break;
                case 'C':   currentSprite = Singleton<UIConstants>.Instance.ManaIcons[UIConstants.Mana.Colorless];
                            break;
                default:    break;
            }
            // The panel needs at least generic + manaCost.Length children for this lookup to work.
            Image tempManaImage = ColorPanel.transform.GetChild(i + generic).GetComponent<Image>();
            tempManaImage.gameObject.SetActive(true);
            tempManaImage.sprite = currentSprite;
        }
    }

    /// <summary>
    /// Collects one UIConstants mana colour per colour letter and returns the mean of each RGB
    /// channel. The Color(r, g, b) constructor sets alpha to 1. For "RG", each channel is the mean
    /// of the red and green entries.
    /// </summary>
    public Color getAverageManaColor()
    {
        List<Color> colors = new List<Color>();
        string colorString;

        if (cardData.isLand)
        {
            if (cardData.hasManaModes())
            {
                colorString = cardData.getManaModes()[0].manaProduced.colorPieToString();
            }
            else //If a land has no mana modes, then it should not have a mana producing color.
            {
                colorString = "C";
            }
        }
        else
        {
            colorString = cardData.cost.colorPieToString();
            // Cards that have a cost but no colours return the generic colour directly.
            if (cardData.cost.numberOfColors() == 0)
                return Singleton<UIConstants>.Instance.ManaColors[UIConstants.Mana.Generic];
        }
        for (int i = 0; i < colorString.Length; i++)
        {
            switch (colorString[i])
            {
                case 'G':
                    colors.Add(Singleton<UIConstants>.Instance.ManaColors[UIConstants.Mana.Green]);
                    break;
                case 'R':
                    colors.Add(Singleton<UIConstants>.Instance.ManaColors[UIConstants.Mana.Red]);
                    break;
                case 'W':
                    colors.Add(Singleton<UIConstants>.Instance.ManaColors[UIConstants.Mana.White]);
                    break;
                case 'B':
                    colors.Add(Singleton<UIConstants>.Instance.ManaColors[UIConstants.Mana.Black]);
                    break;
                case 'U':
                    colors.Add(Singleton<UIConstants>.Instance.ManaColors[UIConstants.Mana.Blue]);
                    break;
                case 'C':
                    colors.Add(Singleton<UIConstants>.Instance.ManaColors[UIConstants.Mana.Colorless]);
                    break;
                default:
                    colors.Add(Singleton<UIConstants>.Instance.ManaColors[UIConstants.Mana.Generic]);
                    break;
            }
        }
        float r = 0;
        float g = 0;
        float b = 0;
        for (int i = 0; i < colors.Count; i++)
        {
            r += colors[i].r;
            g += colors[i].g;
            b += colors[i].b;
        }
        r /= colors.Count;
        g /= colors.Count;
        b /= colors.Count;
        return new Color(r, g, b);
    }
}
