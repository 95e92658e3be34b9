using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using beatneighbour;
using cards;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The app as the phone starts it: new App, RootFrame navigated to MainPage.xaml, taps raising a button's Click.
public class GameTests
{
    readonly App _app = new App();
    readonly MainPage _page;

    public GameTests()
    {
        // The App constructor does not show the page by itself; navigating creates MainPage from
        // the XAML's x:Class, and the frame's Content is then that page.
        _app.RootFrame.Navigate(new Uri("/BeatTheNeighbour/MainPage.xaml", UriKind.Relative));
        _page = (MainPage)_app.RootFrame.Content;
    }

    /// <summary>
    /// These casts are unchecked: an unknown name gives null, so text and shown then throw
    /// NullReferenceException, and an element of another type throws InvalidCastException.
    /// </summary>
    T find<T>(string name) => (T)_page.FindName(name);
    string text(string name) => find<TextBlock>(name).Text;
    bool shown(string name) => find<UIElement>(name).Visibility == Visibility.Visible;
    /// <summary>
    /// This raises Click directly and skips the IsEnabled and visibility checks that the console
    /// host makes, so tests assert IsEnabled themselves.
    /// </summary>
    void tap(string name) => find<Button>(name).OnClick();

    // Sets the player's and the computer's packs, top card first, by card number (1 = Ace ... 13 = King).
    void deal(int[] player, int[] computer)
    {
        foreach (var (field, numbers) in new[] { ("_player_hand", player), ("_computer_hand", computer) })
        {
            var hand = new Hand();
            foreach (var n in numbers)
                hand.addToBottom(new Card((n - 1) * 4));
            // The private fields are found by name, so renaming _player_hand or _computer_hand
            // makes GetField return null and this line throw.
            typeof(MainPage).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(_page, hand);
        }
    }

    void assert_counts(string player, string computer, string pile)
    {
        // All three counts are compared as one tuple, so a failure reports every value together.
        Assert.Equal((player, computer, pile), (text("player_cards"), text("computer_cards"), text("inuse_cards")));
    }

    [Fact]
    public void app_starts_on_a_new_game()
    {
        assert_counts("26", "26", "");
        Assert.True(shown("yourturn"));
        Assert.False(shown("myturn"));
        Assert.False(shown("newgame"));
        Assert.Same(_app.RootFrame, _app.RootVisual);
    }

    [Fact]
    public void playing_a_card_lets_the_computer_answer()
    {
        tap("card0");
        // Whatever the computer answers, all 52 cards stay split between the two packs and the
        // pile.
        Assert.Equal(52, new[] { "player_cards", "computer_cards", "inuse_cards" }.Sum(n => int.Parse(text(n))));
        Assert.NotEqual("26", text("player_cards"));
        Assert.True(find<Button>("card0").IsEnabled);
    }

    [Fact]
    public void computer_wins_the_pile_of_its_court_card_and_plays_next()
    {
        // The player lays 5 and the computer answers 12, so 2 are owed. The player pays 6, then 7.
        // The computer takes those four pile cards onto its 9 and lays one, leaving 1, 4 and 1.
        deal(new[] { 5, 6, 7, 8 }, new[] { 12, 9 });
        tap("card0");
        Assert.Equal("2 required", text("cards_required"));
        tap("card0");
        Assert.Equal("1 required", text("cards_required"));
        tap("card0");
        assert_counts("1", "4", "1");
        Assert.Equal("", text("cards_required"));
        Assert.True(find<Button>("card0").IsEnabled);
    }

    [Fact]
    public void court_card_laid_while_paying_passes_the_debt_back_and_wins_the_pile()
    {
        // After 5 and 12 the player owes 2. The player's 11 turns the debt onto the computer,
        // whose 7 is no court card. The player takes 5, 12, 11 and 7 onto the 6, making 5 cards,
        // and the computer keeps its 8; the pile then reads "0", not the "" shown at the start.
        deal(new[] { 5, 11, 6 }, new[] { 12, 7, 8 });
        tap("card0");
        Assert.Equal("2 required", text("cards_required"));
        tap("card0");
        assert_counts("5", "1", "0");
        Assert.Equal("", text("cards_required"));
        Assert.True(shown("yourturn"));
        Assert.True(find<Button>("card0").IsEnabled);
    }

    /// <summary>
    /// In the first row both sides are empty after one exchange, with the player due next. In the
    /// second row only the computer is empty after the first exchange, and it is the computer that
    /// loses.
    /// </summary>
    [Theory]
    [InlineData(new[] { 5 }, new[] { 6 }, 1, "You lose!")]
    [InlineData(new[] { 5, 7 }, new[] { 6 }, 2, "Congratulations! You win")]
    public void side_that_runs_out_of_cards_loses(int[] player, int[] computer, int taps, string message)
    {
        deal(player, computer);
        for (int i = 0; i < taps; ++i)
            tap("card0");
        Assert.Equal(message, text("gameover"));
        Assert.False(find<Button>("card0").IsEnabled);
        Assert.True(shown("newgame"));
    }

    [Fact]
    public void new_game_deals_again()
    {
        // One tap ends the game with the one-card loss above, so that newgame is shown before it
        // is tapped.
        deal(new[] { 5 }, new[] { 6 });
        tap("card0");
        tap("newgame");
        assert_counts("26", "26", "");
        Assert.Equal("", text("gameover"));
        Assert.False(shown("newgame"));
        Assert.True(find<Button>("card0").IsEnabled);
    }
}
