/*
 * Maps party slots 1–8 to object IDs by resolving the "<1>".."<8>" placeholders. During duty
 * recorder playback Resolve counts player characters in the object table instead of asking the
 * game's pronoun module, and it also accepts role placeholders. IsInParty, GetMembers and
 * GetSortedMembers each rebuild the map through Get first. They return the instance's own
 * collections, which the next call clears and refills.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Common;
using Common.Helper;
using FFXIVClientStructs.FFXIV.Client.System.Framework;
using FFXIVClientStructs.FFXIV.Client.UI;
using FFXIVClientStructs.FFXIV.Component.GUI;
using Dalamud.Game.ClientState.JobGauge;
using Dalamud.Game.ClientState.Objects.SubKinds;
using Dalamud.Game.ClientState.Conditions;
using FFXIVClientStructs.FFXIV.Client.Game.Object;
using ECommons.DalamudServices;

namespace AEAssist.MemoryApi;

public partial class MemApiParty : IMemApiParty
{
    public MemApiParty()
    {
        _placeholders = new[]
        {
            "<1>", "<2>", "<3>", "<4>", "<5>", "<6>", "<7>","<8>"
        };
        PartyList = new Dictionary<int, uint>();
        SortedSet = new SortedSet<uint>();
    }

    public void Get()
    {
        unsafe
        {
            // Clearing first means a slot that no longer resolves disappears, and Add cannot meet
            // a duplicate key, since each placeholder is tried once.
            PartyList.Clear();
            foreach (var placeholder in _placeholders)
            {
                var character = Resolve(placeholder);
                if (character != null)
                {
                    var addr = Svc.Objects.CreateObjectReference((nint)character);
                    // Recovers the slot number from the placeholder text, so "<3>" becomes key 3;
                    // i = 0 never matches.
                    for (var i = 0; i < 9; i++)
                    {
                        if (placeholder == $"<{i}>")
                            PartyList.Add(i, addr.ObjectId);
                    }
                }
            }
        }
    }
    public void Print()
    {
        Get();
        foreach (var kvp in PartyList)
        {
            LogHelper.Debug($"{kvp.Key} || {kvp.Value:X}");
        }
    }

    public static unsafe GameObject* Resolve(string pronoun)
    {
        try
        {
            if (Svc.Condition[ConditionFlag.DutyRecorderPlayback])
            {
                // Substring(1,1) takes the character after '<'. "<3>" picks the third player
                // character in object table order, counting from 1. "<t1>" fails the parse and
                // falls through to the role checks.
                if (uint.TryParse(pronoun.Substring(1, 1), out var slot))
                {
                    var index = 0;
                    foreach (var obj in Svc.Objects)
                    {
                        if (obj is PlayerCharacter character)
                        {
                            index++;
                            if (index == slot)
                                return (GameObject*)character.Address;
                        }
                    }
                    return null;   
                }
                
                // The digit after the role letter is a 1-based position among players of that
                // role, so "<h2>" is the second healer found.
                if (pronoun.StartsWith("<t") && int.TryParse(pronoun.Substring(2, 1), out var id))
                    return GetRolePlaceholder(CombatRole.Tank, id);
                if (pronoun.StartsWith("<h") && int.TryParse(pronoun.Substring(2, 1), out id))
                    return GetRolePlaceholder(CombatRole.Healer, id);
                if (pronoun.StartsWith("<d") && int.TryParse(pronoun.Substring(2, 1), out id))
                    return GetRolePlaceholder(CombatRole.Dps, id);
                return null;
            }
            
            // A null pronoun is passed on as an empty string.
            return Framework.Instance()->GetUiModule()->GetPronounModule()->ResolvePlaceholder(pronoun ?? "", 0, 0);
        }
        catch (Exception ex)
        {
            // Any exception is logged by message only and treated as no match.
            LogHelper.Error(ex.Message);
            return null;
        }
    }

    private static unsafe GameObject* GetRolePlaceholder(CombatRole role, int pos)
    {
        var index = 0;
        foreach (var obj in Svc.Objects)
        {
            if (obj is PlayerCharacter character)
            {
                if (PartyHelp.GetRole(character) == role)
                {
                    index++;
                    if (index == pos)
                        return (GameObject*)character.Address;
                }
            }
        }
        return null;
    }
    
    public bool IsInParty()
    {
        Get();
        // A party counts as present when slot 2 resolves to someone.
        return PartyList.ContainsKey(2);
    }

    public Dictionary<int, uint> GetMembers()
    {
        this.Get();
        return this.PartyList;
    }

    /// <summary>
    /// Only object IDs are kept, in ascending order; the slot numbers are lost and equal IDs merge.
    /// </summary>
    public SortedSet<uint> GetSortedMembers()
    {
        var member = this.GetMembers();
        this.SortedSet.Clear();
        foreach (var obj in member)
        {
            this.SortedSet.Add(obj.Value);
        }
        return this.SortedSet;
    }
}
