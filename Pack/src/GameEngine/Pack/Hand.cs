/*
 * Hand keeps cards in a queue, taking them from the top and adding them to the bottom; Pack fills
 * a new hand with 52 cards, or 54 with jokers, then shuffles it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace cards
{
    public class Hand
    {
        Queue<Card> _cards = new Queue<Card>();
        /// <summary>
        /// Static, so all hands share one random sequence.
        /// </summary>
        static Random _rand = new Random();

        public void addAllFrom(Hand h)
        {
            while (h.numcards() > 0)
                addToBottom(h.take1());
        }

        public void addFrom(Hand h, int numcards)
        {
            // Dequeue throws if h empties before numcards cards have moved.
            for (int i = 0; i < numcards; ++i)
                addToBottom(h.take1());
        }
        public void addToBottom(Card card) { _cards.Enqueue(card); }
        
        public Card take1() { return _cards.Dequeue(); }
  
        public int numcards() { return _cards.Count; }

        // uses Fisher-Yates algorithm
        public void shuffle()
        {
            var tmp = new List<Card>(_cards);
            _cards.Clear();
            while (tmp.Count > 0)
            {
                // Each remaining card is equally likely to be the next one queued.
                int r = _rand.Next(tmp.Count);
                _cards.Enqueue(tmp.ElementAt(r));
                tmp.RemoveAt(r);
            }
        }
    }

    public class Pack: Hand
    {
        public Pack(bool includeJokers = false)
        {
            for (int i = 0; i < 52; ++i)
            {
                addToBottom(new Card(i));
            }
            if (includeJokers)
            {
                addToBottom(new Card(52));
                addToBottom(new Card(53));
            }
            shuffle();
        }
    }
}
