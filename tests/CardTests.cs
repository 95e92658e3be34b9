/*
 * Checks the cards library through its public members only. A new Pack gives 52 cards, four of
 * each number from 1 to 13, each with its own path Images/1.png to Images/52.png, and new
 * Pack(true) holds 54. A Hand passes cards on first in, first out, and shuffle keeps the same
 * cards.
 */
using System.Collections.Generic;
using System.Linq;
using cards;
using Xunit;

public class CardTests
{
    /// <summary>
    /// Empties the hand with take1 and keeps the cards in the order take1 gives them, so the tests
    /// below can compare that order.
    /// </summary>
    static List<Card> takeAll(Hand h)
    {
        var cards = new List<Card>();
        while (h.numcards() > 0)
            cards.Add(h.take1());
        return cards;
    }

    [Fact]
    public void pack_holds_four_of_each_number_with_an_image_each()
    {
        var cards = takeAll(new Pack());
        Assert.Equal(52, cards.Count);
        Assert.All(cards.GroupBy(c => c.number()), g => Assert.Equal(4, g.Count()));
        Assert.Equal(Enumerable.Range(1, 13), cards.Select(c => c.number()).Distinct().OrderBy(n => n));
        Assert.Equal(Enumerable.Range(1, 52).Select(i => "Images/" + i + ".png"),
                     cards.Select(c => c.image_uri().OriginalString).OrderBy(u => int.Parse(u.Substring(7).Split('.')[0])));
        Assert.Equal(54, new Pack(true).numcards());
    }

    [Fact]
    public void hand_moves_cards_first_in_first_out()
    {
        var cards = Enumerable.Range(0, 5).Select(i => new Card(i)).ToList();
        var from = new Hand();
        cards.ForEach(from.addToBottom);
        var to = new Hand();
        to.addFrom(from, 2);
        Assert.Equal(cards.Take(2), takeAll(to));
        Assert.Equal(3, from.numcards());

        to.addAllFrom(from);
        Assert.Equal(0, from.numcards());
        Assert.Equal(cards.Skip(2), takeAll(to));

        cards.ForEach(to.addToBottom);
        to.shuffle();
        Assert.Equal(cards, takeAll(to).OrderBy(c => cards.IndexOf(c)));
    }
}
